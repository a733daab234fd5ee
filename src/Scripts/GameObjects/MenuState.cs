/*
 * Menu state: entering it starts shuffled menu music from tracks 0 to 3, makes audio follow the
 * camera, resets the time scale and hides the title panel until the loader overlay or win panel
 * finishes hiding. Its buttons switch between the title and car-selection panels or start play.
 */
using UnityEngine;
using System.Collections;

public class MenuState : StateBase {

	public MenuPanel titlePanel;
	public MenuPanel selectCarPanel;

	public override void EnterState ()
	{
		base.EnterState ();

		// enable music;
		GameRoot.Sound.shuffleTracks = true;


		GameRoot.Sound.PlayMusicProgression(0, 1, 2, 3);

		// follow camera;
		GameRoot.Sound.audioFollower.SetTarget(Camera.main.transform, Vector3.zero, 5.0f);

		stateUI.Show();
		GameRoot.Loader.loaderOverlay.onHideComplete += LoaderHideComplete;
		GameRoot.UI.winPanel.onHideComplete += HandleWinPanelHideComplete;


		titlePanel.HideImmediate();
	
		// Resets any pause or slow motion left over from gameplay.
		Time.timeScale = 1.0f;
	}

	public void OnSelectCar() {
		titlePanel.Hide();
		selectCarPanel.Show();
	}

	public void OnReturnToMenu() {
		selectCarPanel.Hide();
		titlePanel.Show();
	}

	void HandleWinPanelHideComplete (MenuPanel panel)
	{
		titlePanel.Show();
	}

	void LoaderHideComplete (MenuPanel panel)
	{
		GameRoot.States.Menu.titlePanel.Show();
	}

	public override IEnumerator DelayedRoutines ()
	{
		// Waits for a physics step before calling StartMenu.
		yield return new WaitForFixedUpdate();

		GameRoot.Game.StartMenu();

		yield return new WaitForSeconds(2.0f);
	}

	public override void LeaveState ()
	{
		base.LeaveState ();
		titlePanel.HideImmediate();
		stateUI.Hide();

		// Removing the handlers added in EnterState stops repeated visits from stacking them.
		GameRoot.Loader.loaderOverlay.onHideComplete -= LoaderHideComplete;
		GameRoot.UI.winPanel.onHideComplete -= HandleWinPanelHideComplete;
	}

	public void OnStartPlaying() {
		GameRoot.Game.Gameplay.Play();
	}

	public void DebugTestAds() {
		GameRoot.Ads.ShowTestSuit();
	}
}
