/*
 * Writes the amount with a plus sign and the current culture's group separators (1500 as +1,500 in
 * English), sets the message, then shows the panel.
 */
using UnityEngine.UI;

public class GiftUI : MenuPanel {

	public Text amountLabel;
	public Text messageLabel;

	public void Show(int amount, string message) {
		amountLabel.text = "+" + amount.ToString("N0");
		messageLabel.text = message;
		Show();
	}
}
