using UnityEngine;
using System.Collections;

public class GameRoot : MonoBehaviour {

	public static GameRoot instance;
	public static bool isInitalized;

	public static LocalizationManager Local;
	public static PlayersManager Players;
	public static QualityManager Quality;
	public static GameManager Game;
	public static StateManager States;
	public static ScoresManager Scores;
	public static SoundManager Sound;
	public static UIManager UI;
	public static AdsManager Ads;
	public static StoreManager Store;
	public static LevelLoader Loader;
	public static Player Player;

	void Awake() {
		instance = this;
		isInitalized = false;
		Local = GetComponentInChildren<LocalizationManager>();
		Players = GetComponentInChildren<PlayersManager>();
		Quality = GetComponentInChildren<QualityManager>();
		Game = GetComponentInChildren<GameManager>();
		States = GetComponentInChildren<StateManager>();
		Scores = GetComponentInChildren<ScoresManager>();
		Sound = GetComponentInChildren<SoundManager>();
		UI = GetComponentInChildren<UIManager>();
		Ads = GetComponentInChildren<AdsManager>();
		Store = GetComponentInChildren<StoreManager>();
		Loader = GetComponentInChildren<LevelLoader>();
	}

	// starts once every other Start has run (the store is set up in StoreManager.Start)
	IEnumerator Start() {
		yield return null;

		Sound.Initialize();
		Game.Gameplay.Initialize();
		Game.Gameplay.PostInitialize();
		Scores.Initialize();

		isInitalized = true;
		UI.HidePreloader();
		States.ChangeState(States.Menu);
	}

	void OnDestroy() {
		if (instance == this)
			instance = null;
	}
}
