/*
 * Button for rewarded video ads. While enabled, it follows the ads' readiness event so the button
 * is clickable only when a video is ready. On click it plays a video; once shown, it pays the
 * current bonus as money and advances the bonus.
 */
using UnityEngine;
using UnityEngine.UI;

public class WatchVideoCommand : ButtonCommand {

	public Text amoutLabel;
	
	public override void Activate ()
	{
		base.Activate ();
		GameRoot.Ads.onVideoAdEnabled += Ads_onVideoAdEnabled;
		UpdateState();
	}
	
	void UpdateState() {
		var ads = GameRoot.Ads;
		button.interactable = ads.isVideoAdReady;
		// N0 formats with group separators of the current culture and no decimals, e.g. 1500 as
		// 1,500.
		amoutLabel.text = ads.currentVideoBonus.ToString("N0");
	}

	public override void Deactivate ()
	{
		base.Deactivate ();
		GameRoot.Ads.onVideoAdEnabled -= Ads_onVideoAdEnabled;
	}
	
	void Ads_onVideoAdEnabled (bool ready)
	{
		UpdateState();
	}

	public override void Execute ()
	{
		base.Execute ();
		GameRoot.Ads.ShowVideo(OnVideoShown);
	}
	
	void OnVideoShown() {
		GameRoot.Game.Gameplay.AddMoney(GameRoot.Ads.currentVideoBonus, true, false);
		GameRoot.Ads.ProgressVideoBonus();
		UpdateState();
	}
	
}
