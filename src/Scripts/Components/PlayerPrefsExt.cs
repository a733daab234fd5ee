using UnityEngine;
using System;
using System.Globalization;

public static class PlayerPrefsExt {

	public enum PrefKeys {
		PlayerInitialized,
		LastLevel,
		RateReward,
		ShareReward,
		Music,
		MusicVol,
		SfxVol
	}

	public delegate void PrefChangedDelegate(PrefKeys key, string newValue);
	public static event PrefChangedDelegate onPrefChanged;

	public static T Get<T>(PrefKeys key, T defaultValue) {
		return Get<T>(key.ToString(), defaultValue);
	}

	public static T Get<T>(string key, T defaultValue) {
		if (!PlayerPrefs.HasKey(key))
			return defaultValue;
		return (T)Convert.ChangeType(PlayerPrefs.GetString(key), typeof(T), CultureInfo.InvariantCulture);
	}

	public static void Set<T>(PrefKeys key, T value) {
		Set<T>(key.ToString(), value);
		if (onPrefChanged != null)
			onPrefChanged(key, PlayerPrefs.GetString(key.ToString()));
	}

	public static void Set<T>(string key, T value) {
		PlayerPrefs.SetString(key, Convert.ToString(value, CultureInfo.InvariantCulture));
	}

	public static bool GetBool(PrefKeys key, bool defaultValue) {
		return Get<bool>(key, defaultValue);
	}

	public static void SetBool(PrefKeys key, bool value) {
		Set<bool>(key, value);
	}

	public static float GetFloat(PrefKeys key, float defaultValue) {
		return Get<float>(key, defaultValue);
	}

	public static void SetFloat(PrefKeys key, float value) {
		Set<float>(key, value);
	}
}
