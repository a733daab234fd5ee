/*
 * Button command that asks the store manager to restore earlier purchases.
 */
using UnityEngine;

public class RestorePurchaseCommand : ButtonCommand {

	public override void Execute ()
	{
		base.Execute ();
		GameRoot.Store.RestorePurchase();
	}
}
