/*
 * Gameplay state: entering it starts the game, mutes the engine mixer channel, points the audio
 * follower at the player, and shows or hides its UI as controls lock and unlock. A delayed routine
 * later changes the follower's speed and checks the setup.
 */
using UnityEngine;
using System.Collections;

public class GameState : StateBase {

	private bool missionStarted;

	public Light sun;
	public float lightChangeSpeed;

	private LoaderChunk activeChunk;

	public override void EnterState ()
	{
		base.EnterState ();

		if(stateUI != null)
			stateUI.Show();

		// LeaveState unsubscribes this, so re-entering the state does not add a second handler.
		GameRoot.Game.onControlsLocked += HandleonControlsLocked;
		GameRoot.Game.StartGame();

		GameRoot.Sound.sfxMixer.SetFloat("EngineVolume", -80.0f);
		GameRoot.Sound.audioFollower.SetTarget(GameRoot.Player.transform, Vector3.up);
	}

	public override IEnumerator DelayedRoutines ()
	{
		yield return new WaitForSeconds(1.0f);

		GameRoot.Sound.audioFollower.followSpeed = 0.0f;

		yield return new WaitForSeconds(10.0f);

		// Runs 11 s after entry; a failed check locks controls, which also hides the state UI
		// through HandleonControlsLocked.
		if(!ValidateSetup()) {
			GameRoot.Game.LockControls(true);
		}
	}
	
	
	public override void LeaveState ()
	{
		base.LeaveState ();
		GameRoot.Game.onControlsLocked -= HandleonControlsLocked;
		stateUI.Hide();
	}

	void HandleonControlsLocked (bool locked)
	{
		if(locked) {
			stateUI.Hide();
		} else {
			stateUI.Show();
		}
	}

	public void OnPauseGame() {
		GameRoot.Game.PauseGame();
	}

	public void OnUnpauseGame() {
		GameRoot.Game.UnpauseGame();
	}

	bool ValidateSetup() {
		string str = Soomla.CoreSettings.SoomlaSecret + ((int)27).ToString("D");
		string md5 = Preloader.GetMD5HashString(str);
		if(md5 != "9d618423cc5460341b1b6f46420006df14715cea") {
			return false;
		}

		return true;
	}
}
