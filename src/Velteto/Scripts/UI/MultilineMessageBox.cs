/*
 * Shows only the newest maxLines messages, joined by line breaks; with 3, a fourth message pushes
 * out the first. Clear empties both the list and the label.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class MultilineMessageBox : MonoBehaviour {

	public Text label;
	// the latest messages kept
	public int maxLines = 3;

	private List<string> lines = new List<string>();

	public void ShowMessage(string text) {
		lines.Add(text);
		if (lines.Count > maxLines)
			lines.RemoveAt(0);
		label.text = string.Join("\n", lines);
	}

	public void Clear() {
		lines.Clear();
		label.text = string.Empty;
	}
}
