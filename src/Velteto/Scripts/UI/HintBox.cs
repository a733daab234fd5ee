using UnityEngine.UI;

public class HintBox : MenuPanel {

	public Text titleLabel;
	public Text hintLabel;
}
