using UnityEngine;
using UnityEngine.SocialPlatforms;

public class ScoresManager : MonoBehaviour {

	public void Initialize() {
		Social.localUser.Authenticate(delegate(bool success) {
			if (success)
				Social.LoadAchievements(SyncAchievements);
		});
	}

	void SyncAchievements(IAchievement[] achievements) {
		foreach (IAchievement achievement in achievements)
			GameRoot.Game.Gameplay.SyncAchievement(achievement.id, (float)achievement.percentCompleted, achievement.completed);
	}

	public void ApplyAchievement(string achievementId) {
		Social.ReportProgress(achievementId, 100.0, delegate(bool success) {});
	}

	public void ReportAchievementProgress(string achievementId, int progress, int totalSteps, int steps) {
		Social.ReportProgress(achievementId, 100.0 * progress / totalSteps, delegate(bool success) {});
	}

	public void ShowAchievementUI() {
		Social.ShowAchievementsUI();
	}

	public void ShowLeaderboardUI() {
		Social.ShowLeaderboardUI();
	}
}
