using UnityEngine;
using System.Collections.Generic;

public class LocalizationManager : MonoBehaviour {

	public delegate void LanguageChangedDelegate(string languageCode);
	public event LanguageChangedDelegate onLanguageChanged;

	private Dictionary<string, string> texts = new Dictionary<string, string>();

	void Awake() {
		// key=text lines of Resources/Localization
		foreach (string line in Resources.Load<TextAsset>("Localization").text.Split('\n')) {
			int separator = line.IndexOf('=');
			if (separator > 0)
				texts[line.Substring(0, separator).Trim()] = line.Substring(separator + 1).Trim();
		}
	}

	public string GetText(string key) {
		string text;
		return texts.TryGetValue(key, out text) ? text : key;
	}
}
