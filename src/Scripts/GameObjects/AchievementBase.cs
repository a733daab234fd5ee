using UnityEngine;

public class AchievementBase : MonoBehaviour {

	public string achievementId;
	public int totalSteps = 1;
	// the scoring object type it counts
	public string objectType;

	public int progress { get; private set; }

	public bool complete {
		get {
			return progress >= totalSteps;
		}
	}

	public void Load() {
		progress = PlayerPrefs.GetInt("achievement." + achievementId, 0);
	}

	public void Init() {
		GameRoot.Game.Gameplay.onActivateObject += HandleActivateObject;
	}

	void HandleActivateObject(string type) {
		if (type == objectType && !complete)
			GameRoot.Game.Gameplay.ProcessAchievement(this, 1);
	}

	public void Step(int steps) {
		progress += steps;
		Save();
	}

	public void Reset() {
		progress = 0;
		Save();
	}

	public void DoComplete() {
		progress = totalSteps;
		Save();
	}

	void Save() {
		PlayerPrefs.SetInt("achievement." + achievementId, progress);
	}
}
