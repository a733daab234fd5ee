using UnityEngine;

public class QualityManager : MonoBehaviour {

	[System.Serializable]
	public class QualitySetting {
		public bool showFlare;
		public bool showShadows;
	}

	public delegate void QualityAdjustedDelegate(QualitySetting settings);
	public event QualityAdjustedDelegate onQualityAdjusted;

	// one a quality level
	public QualitySetting[] qualitySettings;

	private int appliedLevel = -1;

	public QualitySetting currentQualitySettings {
		get {
			return qualitySettings[QualitySettings.GetQualityLevel()];
		}
	}

	void Update() {
		if (appliedLevel != QualitySettings.GetQualityLevel()) {
			appliedLevel = QualitySettings.GetQualityLevel();
			if (onQualityAdjusted != null)
				onQualityAdjusted(currentQualitySettings);
		}
	}
}
