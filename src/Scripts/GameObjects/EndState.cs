/*
 * End-of-mission state: it shows its UI on entry, and on leaving hides it and shows the
 * mission-end ads; OnReplay restarts gameplay and clears messages.
 */
using UnityEngine;

public class EndState : StateBase {

	public override void EnterState ()
	{
		base.EnterState ();
		stateUI.Show();
	}
	
	public override void LeaveState ()
	{
		base.LeaveState ();
		stateUI.Hide();
		GameRoot.Ads.ShowMissionEndAds();
	}

	public void OnReplay() {
		GameRoot.Game.Gameplay.Replay();
		GameRoot.UI.ClearAllMessages();
	}
}
