/*
 * Sets NO_ADS as the good before the base checks run, and also hides the button whenever ads are
 * already disabled.
 */
using UnityEngine;

public class PurchaseNoAdsCommand : PurchaseGoodCommand
{
	public override void Activate ()
	{
		purchasableGood = SoomlaAssets.NO_ADS;
		base.Activate ();

		if(GameRoot.Ads.disableAds) {
			gameObject.SetActive(false);
		}
	}
}
