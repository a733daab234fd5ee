/*
 * Button command that buys purchasableGood through the store manager. If the item is a lifetime
 * item that is already owned, the button hides on activation; otherwise the command listens for
 * purchases while active and hides itself once a lifetime item is bought.
 */
using UnityEngine;

using Soomla.Store;
using Soomla;

public class PurchaseGoodCommand : ButtonCommand
{
	protected PurchasableVirtualItem purchasableGood;

	public override void Activate ()
	{
		if(!GameRoot.isInitalized) 
			return;

		base.Activate ();

		if(purchasableGood.GetBalance() > 0 && purchasableGood as LifetimeVG != null) {
			gameObject.SetActive(false);
		} else {
			GameRoot.Store.onGoodPurchased += GameRoot_Store_onGoodPurchased;
		}
	}

	void GameRoot_Store_onGoodPurchased (PurchasableVirtualItem good)
	{
		if(good == purchasableGood && purchasableGood as LifetimeVG != null) {
			gameObject.SetActive(false);
		}
	}

	public override void Deactivate ()
	{
		if(!GameRoot.isInitalized) 
			return;

		// Removing a handler that was never added has no effect, so this also holds when Activate
		// hid the button instead.
		GameRoot.Store.onGoodPurchased -= GameRoot_Store_onGoodPurchased;
	}

	public override void Execute ()
	{
		GameRoot.Store.Purchase(purchasableGood);
	}
}
