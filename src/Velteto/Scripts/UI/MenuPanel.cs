/*
 * Shows or hides its object and then raises onShowComplete or onHideComplete right away.
 * HideImmediate hides the object without raising onHideComplete. Subclasses fill their labels and
 * then call Show.
 */
using UnityEngine;

public class MenuPanel : MonoBehaviour {

	public delegate void PanelDelegate(MenuPanel panel);
	public event PanelDelegate onShowComplete;
	public event PanelDelegate onHideComplete;

	public void Show() {
		gameObject.SetActive(true);
		if (onShowComplete != null)
			onShowComplete(this);
	}

	public void Hide() {
		gameObject.SetActive(false);
		if (onHideComplete != null)
			onHideComplete(this);
	}

	public void HideImmediate() {
		gameObject.SetActive(false);
	}
}
