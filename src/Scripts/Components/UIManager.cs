/*
 * Gives shared access to common UI: a hint box created on first use, one exclusive overlay at a
 * time, a message box with an optional rate limit, a gift panel and a preloader. FormatTime splits
 * a number of seconds into hours, minutes, seconds and hundredths for display.
 */
using UnityEngine;

public class UIManager : MonoBehaviour {

	public enum TimeFormat : int
	{
		Sec,
		SecMs,
		MinSec,
		MinSecMs,
		HourMinSec,
		HourMinSecMs,
		HourMinText
	}

	public MenuPanel preloaderUI;
	public MenuPanel settingsUI;
	public MenuPanel pauseUI;

	public MultilineMessageBox messageBox;

	public PrizeMachineUI prizeMachine;
	public WinUI winPanel;
	public GiftUI giftPanel;

	public HintBox hintBoxPrefab;
	private HintBox hintBox;

	private GameObject currentOverlay;

	public void ShowHint(string hintText, string hintTitle = "") {
		// Created once and parented to the UI of whichever state is active at that moment; later
		// calls reuse it in the same place.
		if (hintBox == null) {
			hintBox = Instantiate(hintBoxPrefab);
			hintBox.GetComponent<RectTransform>().SetParent(GameRoot.States.activeState.stateUI.transform, false);
		}

		if (hintBox.titleLabel != null)
			hintBox.titleLabel.text = hintTitle;
		hintBox.hintLabel.text = hintText;
		hintBox.Show();
	}

	public void CloseHint() {
		if(hintBox != null) {
			hintBox.Hide();
		}
	}

	/// <summary>
	/// Showing a different overlay deactivates the previous one; passing null only hides the
	/// current one.
	/// </summary>
	public void ShowOverlay(GameObject overlay) {
		if(currentOverlay != overlay && currentOverlay != null) {
			currentOverlay.SetActive(false);
			currentOverlay = null;
		}

		if(overlay != null) {
			overlay.SetActive (true);
			currentOverlay = overlay;
		}
	}

	public void ShowOverlay(MenuPanel overlay) {
		ShowOverlay(overlay.gameObject);
		overlay.Show();
	}

	public void HideOverlay(GameObject overlay) {
		// Ignored unless the given object is the current overlay.
		if (currentOverlay == overlay && currentOverlay != null) {
			overlay.SetActive(false);
			currentOverlay = null;
		}
	}

	public void ShowMessage(string text) {
		messageBox.ShowMessage(text);
	}

	float limitedMessageTime;
	public void ShowMessageLimited(string text, float timeout = 1.0f) {
		// Uses real time, so the limit still works when Time.timeScale is 0; messages within the
		// timeout are dropped, not queued.
		if(Time.realtimeSinceStartup > limitedMessageTime) {
			messageBox.ShowMessage(text);
			limitedMessageTime = Time.realtimeSinceStartup + timeout;
		}
	}

	public void ClearAllMessages() {
		messageBox.Clear();
	}

	public void ShowGiftOverlay(int amount) {
		ShowGiftOverlay(amount, string.Empty);
	}

	public void ShowGiftOverlay(int amount, string message) {
		giftPanel.Show(amount, message);
	}

	public void HidePreloader() {
		preloaderUI.Hide();
	}

	public static string FormatTime(float time, TimeFormat format = TimeFormat.MinSecMs)
	{
		float t = time;
		int hour = Mathf.FloorToInt(t / 3600.0f);
		t -= hour * 3600;
		int min = Mathf.FloorToInt(t / 60.0f);
		t -= min * 60;

		int sec = Mathf.FloorToInt(t);
		t -= sec;

		// Hundredths, not milliseconds: a remainder of 0.5 s gives 50.
		int msec = Mathf.FloorToInt(t * 100.0f);

		// Example for 3725.5 s: hour 1, min 2, sec 5, msec 50, so HourMinSecMs gives "1 : 02 : 05
		// : 50".
		switch(format) {
		case TimeFormat.Sec:
			// Rounds the whole value to no decimals instead of using the split parts.
			return time.ToString("N0");
		case TimeFormat.SecMs:
			return sec.ToString("D2") + " : " + msec.ToString("D2");
		case TimeFormat.MinSec:
			return min.ToString("D2") + " : " + sec.ToString("D2");
		case TimeFormat.MinSecMs:
			return min.ToString("D2") + " : " + sec.ToString("D2") + " : " + msec.ToString("D2");
		case TimeFormat.HourMinSec:
			return hour.ToString("D") + " : " + min.ToString("D2") + " : " + sec.ToString("D2");
		case TimeFormat.HourMinSecMs:
			return hour.ToString("D") + " : " + min.ToString("D2") + " : " + sec.ToString("D2") + " : " + msec.ToString("D2");
		case TimeFormat.HourMinText:
			// Under an hour, the time rounds up to whole minutes: 125 s gives ceil(2.08) = 3.
			if (hour > 0)
				return hour.ToString("D") + " {Menu.Hour} " + min.ToString("D") + " {Menu.Min}";
			else
				return Mathf.CeilToInt((min * 60 + sec) / 60.0f).ToString("D") + " {Menu.Min}";
		}

		return time.ToString("N0");
	}
}
