/*
 * Button command that opens the achievements UI through GameRoot.Scores.
 */
using UnityEngine;

public class ShowAchievementsCommand : ButtonCommand {

	public override void Execute ()
	{
		GameRoot.Scores.ShowAchievementUI ();
	}
}
