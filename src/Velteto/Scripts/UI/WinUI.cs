/*
 * Puts the won player id into carLabel and shows the panel.
 */
using UnityEngine.UI;

public class WinUI : MenuPanel {

	public Text carLabel;

	public void Show(string playerId) {
		carLabel.text = playerId;
		Show();
	}
}
