using UnityEngine;

public class GameplayExtension : MonoBehaviour {

	public virtual void Initialize() {
	}

	public virtual void PostInitialize() {
	}

	public virtual void StartMenu() {
	}

	public virtual void StartGame() {
	}

	public virtual void EndGame(GameManager.EndGameType endType) {
	}

	public virtual void PauseGame() {
	}

	public virtual void UnpauseGame() {
	}

	public virtual void SaveAll() {
		PlayerPrefs.Save();
	}
}
