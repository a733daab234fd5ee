/*
 * Refreshes the price label from price each time the panel is enabled. OnPlay spends that many
 * coins through the gameplay, hides the panel and calls GivePrize with carClass. If the coins are
 * short, it shows a localized not-enough-coins message and the panel stays open.
 */
using UnityEngine;
using UnityEngine.UI;

public class PrizeMachineUI : MenuPanel {

	public int price = 100;
	public PlayerData.CarClass carClass = PlayerData.CarClass.Class2;
	public Text priceLabel;

	void OnEnable() {
		priceLabel.text = price.ToString("N0");
	}

	// the machine's button
	public void OnPlay() {
		if (GameRoot.Game.Gameplay.TryToBuy(price)) {
			Hide();
			GameRoot.Game.Gameplay.GivePrize(carClass);
		} else {
			GameRoot.UI.ShowMessage(GameRoot.Local.GetText("Menu.NotEnoughCoins"));
		}
	}
}
