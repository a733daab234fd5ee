using UnityEngine;

public class GameManager : MonoBehaviour {

	public enum GameplayStates {
		Menu,
		Started,
		Ended
	}

	public enum EndGameType {
		Killed,
		Busted
	}

	public delegate void ControlLockChanged(bool locked);
	public event ControlLockChanged onControlsLocked;

	public GotGotExtension Gameplay;

	public GameplayStates gameState { get; private set; }
	public bool controlsLocked { get; private set; }

	public void LockControls(bool locked) {
		controlsLocked = locked;
		if (onControlsLocked != null)
			onControlsLocked(locked);
	}

	public void StartMenu() {
		gameState = GameplayStates.Menu;
		Gameplay.StartMenu();
	}

	public void StartGame() {
		gameState = GameplayStates.Started;
		Gameplay.StartGame();
	}

	public void EndGame(EndGameType endType) {
		if (gameState != GameplayStates.Started)
			return;

		gameState = GameplayStates.Ended;
		Gameplay.EndGame(endType);
		Gameplay.SaveAll();
	}

	public void PauseGame() {
		Time.timeScale = 0.0f;
		Gameplay.PauseGame();
	}

	public void UnpauseGame() {
		Time.timeScale = 1.0f;
		Gameplay.UnpauseGame();
	}
}
