/*
 * Button command that opens the leaderboard UI through GameRoot.Scores.
 */
using UnityEngine;

public class ShowLeaderboardUICommand : ButtonCommand {

	public override void Execute ()
	{
		GameRoot.Scores.ShowLeaderboardUI ();
	}
}
