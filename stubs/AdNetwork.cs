// Stand-in for the ad network (a service, not available here): the video is always ready and plays at once; each ad is printed.
using System;
using UnityEngine;

public static class AdNetwork {
	public static bool IsVideoReady() {
		return true;
	}

	public static void ShowVideo(Action onFinished) {
		Debug.Log("Ads > video shown");
		onFinished();
	}

	public static void ShowInterstitial() {
		Debug.Log("Ads > interstitial shown");
	}

	public static void ShowTestSuite() {
		Debug.Log("Ads > test suite shown");
	}
}
