/*
 * Wraps the Soomla store: Start initializes it and hooks its events, purchases are allowed only
 * after billing is reported as supported, and results are passed on through this class's own
 * events. Owning the NO_ADS item, found at startup or after a purchase, turns ads off. Restoring
 * purchases is simulated in the editor. Price labels come from market data, with localized
 * fallbacks.
 */
using UnityEngine;
using Soomla;
using Soomla.Store;
using System.Collections;

public class StoreManager : MonoBehaviour {

	private bool allowPurchases;

	public delegate void PurchaseDelegate(PurchasableVirtualItem good);
	public delegate void RestorePurchaseDelegate(bool success);
	public event PurchaseDelegate onGoodPurchased;
	public event PurchaseDelegate onGoodPurchaseError;
	public event RestorePurchaseDelegate onRestorePurchaseComplete;

	public bool isAvailable {
		get {
			return allowPurchases;
		}
	}

	void Start() {
		SoomlaStore.Initialize(new SoomlaAssets());

		StoreEvents.OnBillingSupported += OnBillingSupported;
		StoreEvents.OnBillingNotSupported += OnBillingNotSupported;
		StoreEvents.OnItemPurchased += HandleItemPurchased;
		StoreEvents.OnUnexpectedStoreError += HandleUnexpectedStoreError;
		StoreEvents.OnMarketPurchaseCancelled += HandleMarketPurchaseCancelled;
		StoreEvents.OnRestoreTransactionsFinished += HandleRestorePurchaseFinished;

		// Stays false until OnBillingSupported fires, so earlier Purchase calls only show a
		// message.
		allowPurchases = false;

		if(SoomlaAssets.NO_ADS.GetBalance() > 0) {
			GameRoot.Ads.disableAds = true;
		}
	}

	void OnBillingNotSupported ()
	{
		allowPurchases = false;
	}

	void OnBillingSupported ()
	{
		allowPurchases = true;
	}

	public void Purchase(PurchasableVirtualItem good) {
		if(allowPurchases) {
			good.Buy("StoreManager");
		} else {
			GameRoot.UI.ShowMessage(GameRoot.Local.GetText("Menu.BillingNotSupported"));
		}
	}

	public void RestorePurchase() {
		if(Application.isEditor) {
			StartCoroutine(FakeRestoreTransactions());
		} else {
			SoomlaStore.RestoreTransactions();
		}
	}

	IEnumerator FakeRestoreTransactions() {
		yield return new WaitForSeconds(2.0f);
		// Random.value > 0.3 makes about 70% of simulated restores succeed.
		HandleRestorePurchaseFinished(Random.value > 0.3f);
	}

	void HandleItemPurchased (PurchasableVirtualItem item, string payload)
	{
		if(item == SoomlaAssets.NO_ADS)
			GameRoot.Ads.disableAds = true;

		// Runs for any purchased item, so any completed purchase leaves NO_ADS owned and ads
		// disabled.
		if(SoomlaAssets.NO_ADS.GetBalance() == 0) {
			SoomlaAssets.NO_ADS.Give(1); // fix for restore
			GameRoot.Ads.disableAds = true;
		}

		if(onGoodPurchased != null)
			onGoodPurchased(item);
	}

	void HandleMarketPurchaseCancelled (PurchasableVirtualItem item)
	{
		if(onGoodPurchaseError != null)
			onGoodPurchaseError(item);
	}

	void HandleUnexpectedStoreError (int errorCode)
	{
		// Store errors carry no item, so listeners receive null.
		if(onGoodPurchaseError != null)
			onGoodPurchaseError(null);
	}


	void HandleRestorePurchaseFinished(bool success) {
		if(onRestorePurchaseComplete != null)
			onRestorePurchaseComplete(success);
	}

	public PurchasableVirtualItem GetPurchasableItemForId(string itemId) {
		VirtualItem item = StoreInfo.GetItemByItemId(itemId);
		// Returns null for unknown ids and for items that cannot be bought.
		if(item != null && item as PurchasableVirtualItem != null)
			return (PurchasableVirtualItem)item;

		return null;
	}


	public string GetItemPriceLabel(string itemId) {
		PurchasableVirtualItem item = GetPurchasableItemForId(itemId);
		PurchaseWithMarket market = null;
		if(item != null && item.PurchaseType as PurchaseWithMarket != null)
			market = (PurchaseWithMarket)item.PurchaseType;

		if(item != null && market != null) {
			// Prefers the store's price string; otherwise it formats the numeric price, so 0.99
			// becomes "$0.99".
			if(market.MarketItem.MarketPriceAndCurrency != string.Empty)
				return market.MarketItem.MarketPriceAndCurrency;
			return "$" + market.MarketItem.Price.ToString("F2");
		}

		// Unknown ids and items without a market purchase type show the localized buy text.
		return GameRoot.Local.GetText("Menu.Buy");
	}
}
