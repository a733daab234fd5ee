using UnityEngine;
using System;

public class AdsManager : MonoBehaviour {

	public delegate void VideoAdDelegate(bool ready);
	public event VideoAdDelegate onVideoAdEnabled;

	public bool disableAds;
	public int currentVideoBonus = 5;
	public int videoBonusStep = 5;
	public int maxVideoBonus = 25;
	// an interstitial every few run ends
	public int missionEndAdsFrequency = 3;

	private int missionEnds;

	public bool isVideoAdReady { get; private set; }

	void Update() {
		if (isVideoAdReady != AdNetwork.IsVideoReady()) {
			isVideoAdReady = !isVideoAdReady;
			if (onVideoAdEnabled != null)
				onVideoAdEnabled(isVideoAdReady);
		}
	}

	public void ProgressVideoBonus() {
		currentVideoBonus = Math.Min(currentVideoBonus + videoBonusStep, maxVideoBonus);
	}

	public void ShowVideo(Action callback) {
		AdNetwork.ShowVideo(callback);
	}

	public void ShowMissionEndAds() {
		missionEnds++;
		if (!disableAds && missionEnds % missionEndAdsFrequency == 0)
			AdNetwork.ShowInterstitial();
	}

	public void ShowTestSuit() {
		AdNetwork.ShowTestSuite();
	}
}
