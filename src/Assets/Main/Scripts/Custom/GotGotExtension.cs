/*
 * Runs one driving session on top of GameplayExtension. It loads a level chunk and spawns the
 * selected car at a random spawn point. In the menu it adds a CarAI so the car drives itself, and
 * StartGame disables that AI and hands control to the player. During a run GameplayRoutine polls
 * every 0.3 s and ends the game as Killed when the car falls below y -10, or as Busted when it
 * stays stopped near a cop. AddMoney keeps the local money property and the Soomla COINS balance
 * in step, while distance, cash and package counts go into both the global stats and the current
 * car's stats. Replay waits for the loader overlay, unloads the chunk and returns to the Menu
 * state.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Soomla.Store;
using UnityEngine;
using UnityEngine.SceneManagement;

public class GotGotExtension : GameplayExtension
{

    /// <summary>
    /// Prefix under which the game-wide stats are loaded in Initialize and saved in SaveAll.
    /// </summary>
    private const string GlobalStatsPrefix = "global";

    public delegate void MoneyChangedDelegate(int change, int total);
    /// <summary>
    /// Raised by AddMoney with the signed change and the new total, so a purchase reports a
    /// negative change.
    /// </summary>
    public event MoneyChangedDelegate onMoneyChanged;
    public delegate void SimpleEventDelegate();
    public event SimpleEventDelegate onRespawnPlayer;
    public event SimpleEventDelegate onBonusCoinAdded;
    public delegate void PrizeDelegate(PlayerData prize);
    /// <summary>
    /// Raised by GivePrize even when no car was found, in which case the argument is null.
    /// </summary>
    public event PrizeDelegate onPrizeGiven;
    public delegate void ScoringObjectDelegate(string objectType);
    /// <summary>
    /// Raised by ActivateObject with the object's type string, only while a run is started and
    /// after bonus counting.
    /// </summary>
    public event ScoringObjectDelegate onActivateObject;
    /// <summary>
    /// Pickup progress keys are built from these names, so None is stored as "None_progress".
    /// </summary>
    public enum PickupGroupType
    {
        None = 0,
    }

    [Serializable]
    public class PickupGroup
    {
        public PickupGroupType pickupGroup;
        public int total;
        public int progress;
    }

    [Serializable]
    public class LevelData
    {
        public string name;
        /// <summary>
        /// Value stored in selectedLevel and passed to the level loader.
        /// </summary>
        public int levelIdx;
    }

    //gameplay elements
    public int coinPickupAmount = 1;
    /// <summary>
    /// Seconds the car must stay stopped near a cop before bustedProgress reaches 1.
    /// </summary>
    public float bustedTimeout = 1;
    /// <summary>
    /// Compared with vehicle.sqrVelMag, so 100 means a speed of 10 or less counts as stopped.
    /// </summary>
    public float bustedVelocityThresholdSq = 100;
    /// <summary>
    /// Squared distance to the nearest cop, so 9 means within 3 units.
    /// </summary>
    public float bustedDistanceSq = 9;
    /// <summary>
    /// Number of SelectNewLevel calls before a different level is picked.
    /// </summary>
    public int levelChangeFrequency = 3;
    /// <summary>
    /// Only advanced once the car has moved more than 0.1, so slow movement adds up across ticks
    /// instead of being dropped.
    /// </summary>
    private Vector3 lastPlayerPosition;
    private VehicleParent vehicle;
    private DestroyableObject playerDestroyable;
    private PlayerData playerData;
    private Transform playerTransform;
    
    

    //tracking progress
    public PlayerData.Stats globalStats { get; private set; }
    /// <summary>
    /// The selected player's currentStats, set in SpawnPlayer; it is null until the first spawn,
    /// which AddMoney checks for.
    /// </summary>
    private PlayerData.Stats carStats;

    //achievements
    public PickupGroup[] pickups;
    public AchievementBase[] achievements;
    public LevelData[] levels;
    public CameraEffectBase endGameEffectPrefab;
    private CameraEffectBase endGameEffect;
    
    //level loader
    private bool afterPreloader = true;

    private Transform[] spawnPoints;
    /// <summary>
    /// Set by HandleChunkLoaded; StartMenu loads a level when this is null and switches to AI mode
    /// otherwise.
    /// </summary>
    private LoaderChunk activeChunk;
    /// <summary>
    /// Time.time at which the car was first seen stopped near a cop; 0 means not stopped, and
    /// bustedProgress reads it.
    /// </summary>
    private float stoppedTime = 0;
    private int levelAttempts;
    private float gameStartTime;

    

    //differentiators
    private float _threatLevel;
    /// <summary>
    /// Time of the previous GameplayRoutine tick, used to work out how much time passed between
    /// ticks.
    /// </summary>
    private float updateTime;

    
    public int money
    {
        get;
        private set;
    }
    public int selectedLevel
    {
        get;
        private set;
    }

    /// <summary>
    /// The setter caps the value at 6. StartGame sets it to 1, it grows with time in
    /// GameplayRoutine, and each cop hit adds 0.1.
    /// </summary>
    public float threatLevel
    {
        get { return _threatLevel; }
        private set
        {
            _threatLevel = value;
            _threatLevel = _threatLevel > 6 ? 6 : _threatLevel;
        }
    }

    /// <summary>
    /// The active chunk's cop spawner, queried for the distance to the nearest cop.
    /// </summary>
    MobSpawner copSpawnerRef;

    float lastTimeBonus = 0;

    /// <summary>
    /// The count periods are used as moduli in ActivateObject, and timePeriod is used as a divisor
    /// for the time bonus.
    /// </summary>
    public GameplayBonuses gameplayBonuses;
    /// <summary>
    /// Per-run hit counters stored in the same type; StartGame zeroes them.
    /// </summary>
    private GameplayBonuses gameSessionCounters;

    /// <summary>
    /// Runs a one-time setup when the PlayerInitialized flag is unset: it zeroes the coin balance,
    /// gives and equips the default car, saves, and sets the flag so this never runs again. It then
    /// loads global stats, language data, the last level and the last player.
    /// </summary>
    public override void Initialize()
    {
        base.Initialize();

        money = SoomlaAssets.COINS.GetBalance();

        bool wasInitialized = PlayerPrefsExt.Get<bool>(PlayerPrefsExt.PrefKeys.PlayerInitialized, false);
        if (!wasInitialized)
        {
            SoomlaAssets.COINS.ResetBalance(0);
            SoomlaAssets.COINS.Save(true);
            money = 0;

            StoreInventory.GiveItem(SoomlaAssets.DEFAULT_CAR, 1);
            StoreInventory.EquipVirtualGood(SoomlaAssets.DEFAULT_CAR);
            StoreInfo.Save();
            PlayerPrefsExt.Set<bool>(PlayerPrefsExt.PrefKeys.PlayerInitialized, true);
        }

        //init global stats
        globalStats = new PlayerData.Stats();
        globalStats.Load(GlobalStatsPrefix);

        LoadLanguageData();
        // Language data is reloaded on every language change; the handler is a lambda, so it stays
        // subscribed.
        GameRoot.Local.onLanguageChanged += (languageCode) =>
        {
            LoadLanguageData();
        };

        // Level 2 is used when nothing is stored, and writing it back keeps the key present.
        selectedLevel = PlayerPrefsExt.Get<int>(PlayerPrefsExt.PrefKeys.LastLevel, 2);
        PlayerPrefsExt.Set<int>(PlayerPrefsExt.PrefKeys.LastLevel, selectedLevel);

        money = SoomlaAssets.COINS.GetBalance();
        GameRoot.Players.LoadLastPlayer();
    }

	/// <summary>
	/// Loads achievements and starts the stats and leaderboard coroutines; UpdateStats then loops
	/// for the object's lifetime.
	/// </summary>
	public override void PostInitialize ()
	{
		base.PostInitialize ();

        LoadAchievements();
        StartCoroutine(UpdateStats());
        StartCoroutine(UpdateLeaderboards());

        // Each quality change re-applies the flare and shadow settings through ProcessQuality.
        GameRoot.Quality.onQualityAdjusted += HandleonQualityAdjusted;
	}

    void HandleonQualityAdjusted(QualityManager.QualitySetting settings)
    {
        ProcessQuality(settings);
    }

	/// <summary>
	/// Reloads pickup progress from PlayerPrefs using the same keys SaveAll writes. On the first
	/// menu visit it loads a level, and HandleChunkLoaded then respawns the car; later visits put
	/// the existing car back into AI mode.
	/// </summary>
	public override void StartMenu()
	{
		base.StartMenu();

        Array.ForEach(pickups, (pickup) =>
        {
            pickup.progress = PlayerPrefsExt.Get<int>(Enum.GetName(typeof(PickupGroupType), pickup.pickupGroup) + "_progress", 0);
        });

        if (activeChunk == null)
            LoadGameplayLevel();
        else
            ActivateMenuAIMode();
	}

    public override void StartGame()
    {
        base.StartGame();

        // The CarAI added in menu mode is disabled, not removed, so player input drives the car.
        var ai = playerTransform.gameObject.GetComponent<CarAI>();
        if (ai != null) ai.enabled = false;

        threatLevel = 1;
        activeChunk.copSpawner.enabled = true;
        lastPlayerPosition = playerTransform.position;
        // Removed again in EndGame, so paired start and end calls leave no extra handler.
        playerDestroyable.onObjectDestroyed += HandlePlayerKilled;

        GameRoot.Game.LockControls(false);
        stoppedTime = 0;

        gameStartTime = Time.time;
        updateTime = Time.time;
        lastTimeBonus = Time.time;
        // Zeroed here so that the "bonus every Nth hit" counting in ActivateObject starts fresh
        // for each run.
        gameSessionCounters = new GameplayBonuses()
        {
            copCarsPeriod = 0,
            pedestriansPeriod = 0,
            propsHitPeriod = 0,
            timePeriod = 0,
            trafficCarsPeriod = 0
        };

        StartCoroutine(GameplayRoutine());
    }

    /// <summary>
    /// Pays one coin per full timePeriod of play, with no sound or popup. For example, 23 s with
    /// timePeriod 5 gives floor(4.6) = 4 coins. It then locks controls, unsubscribes the kill
    /// handler, switches to the End state and shows the end effect.
    /// </summary>
    public override void EndGame(GameManager.EndGameType endType)
    {
        base.EndGame(endType);

        StopCoroutine("GameplayRoutine");

        var timeBonus = Mathf.FloorToInt(this.gameplayTime/gameplayBonuses.timePeriod);
        if (timeBonus > 0)
            AddMoney(timeBonus, false, false);

        GameRoot.Game.LockControls(true);

        playerDestroyable.onObjectDestroyed -= HandlePlayerKilled;

        GameRoot.States.ChangeState(GameRoot.States.End);
        // With vehicle null, UpdateStats stops adding distance until the next spawn.
        vehicle = null;

        if (endGameEffectPrefab != null)
        {
            // Kept so that ReplayAfterOverlayShown can deactivate it.
            endGameEffect = Instantiate(endGameEffectPrefab);
            endGameEffect.Activate();
        }
    }

    /// <summary>
    /// Persists the selected player, the global stats and the pickup progress, using the keys that
    /// Initialize and StartMenu read.
    /// </summary>
    public override void SaveAll()
    {
        base.SaveAll();

        if (GameRoot.Players.selectedPlayer != null)
            GameRoot.Players.selectedPlayer.SaveData();

        globalStats.Save(GlobalStatsPrefix);

        Array.ForEach(pickups, (pickup) =>
        {
            PlayerPrefsExt.Set<int>(Enum.GetName(typeof(PickupGroupType), pickup.pickupGroup) + "_progress", pickup.progress);
        });
    }

    private void LoadLanguageData()
    {
    }

    /// <summary>
    /// Counts replays and, on reaching levelChangeFrequency, draws random levels until the levelIdx
    /// differs from the current one. With frequency 3, the third call switches level and resets the
    /// count to 0.
    /// </summary>
    public void SelectNewLevel()
    {
        levelAttempts++;
        if (levelAttempts >= levelChangeFrequency)
        {
            var selected = this.selectedLevel;
            // The length check skips the redraw loop when only one level is configured.
            while (selected == this.selectedLevel && this.levels.Length != 1)
                selected = levels[UnityEngine.Random.Range(0, levels.Length)].levelIdx;
            this.selectedLevel = selected;

            PlayerPrefsExt.Set<int>(PlayerPrefsExt.PrefKeys.LastLevel, this.selectedLevel);
            levelAttempts = 0;
        }
    }

    private void LoadAchievements()
    {
        int total = achievements.Length;
        for (int i = 0; i < total; i++)
        {
            var achievement = achievements[i];

            achievement.Load();
            achievement.Init();
        }
    }

    private void ProcessQuality(QualityManager.QualitySetting settings)
    {
        Camera cam = Camera.main;
        if (cam != null)
        {
            FlareLayer flare = cam.GetComponent<FlareLayer>();
            flare.enabled = settings.showFlare;
        }

        if (activeChunk != null)
        {
            activeChunk.sun.shadows = settings.showShadows ? LightShadows.Hard : LightShadows.None;
        }
    }

    /// <summary>
    /// Ignores non-positive steps and clamps the rest so progress never passes totalSteps. For
    /// example, progress 8 of 10 with 5 steps applies only 2. A completed achievement is applied to
    /// scores; otherwise the clamped increment is reported.
    /// </summary>
    public void ProcessAchievement(AchievementBase achievement, int steps)
    {
        if (steps <= 0) return;

        steps = achievement.progress + steps <= achievement.totalSteps ? steps : achievement.totalSteps - achievement.progress;
        achievement.Step(steps);

        if (achievement.complete)
        {
            GameRoot.Scores.ApplyAchievement(achievement.achievementId);
        }
        else
        {
            GameRoot.Scores.ReportAchievementProgress(achievement.achievementId, achievement.progress, achievement.totalSteps, steps);
        }
    }

	/// <summary>
	/// Replaces local state with an externally reported one, where progress is a percentage. For
	/// example, totalSteps 20 at 45% steps floor(9) = 9. Unknown ids are ignored, and Reset runs
	/// first so the steps are not added on top of old progress.
	/// </summary>
	public void SyncAchievement(string achivementId, float progress, bool isComplete)
	{
		var achievement = Array.Find (this.achievements, delegate(AchievementBase match) {
			return match.achievementId == achivementId;
		});

		if (achievement == null)
			return;

		achievement.Reset ();

		if (isComplete)
			achievement.DoComplete ();
		else
			achievement.Step (Mathf.FloorToInt (achievement.totalSteps * progress / 100f));
	}

    /// <summary>
    /// Once a second, while a run is started and a car exists, adds the distance moved to both the
    /// car stats and the global stats.
    /// </summary>
    private IEnumerator UpdateStats()
    {
        while (true)
        {
            yield return new WaitForSeconds(1f);
            if (GameRoot.Game.gameState == GameManager.GameplayStates.Started && vehicle != null && playerTransform!=null)
            {

                var travelled = Vector3.Distance(playerTransform.position, lastPlayerPosition);
                if (travelled > 0.1f)
                {
                    carStats.distanceTravelled += travelled;
                    globalStats.distanceTravelled += travelled;
                    lastPlayerPosition = playerTransform.position;
                }
            }
        }
    }

    private IEnumerator UpdateLeaderboards()
    {
        yield return null;
    }

    /// <summary>
    /// Each 0.3 s tick checks for a fall and for being busted, and raises threat. The loop ends by
    /// itself once EndGame moves the game out of the Started state.
    /// </summary>
    private IEnumerator GameplayRoutine()
    {
        while (GameRoot.Game.gameState == GameManager.GameplayStates.Started)
        {
            
            var deltaTime = Time.time - updateTime;
            updateTime = Time.time;

            if (GameRoot.Player.transform.position.y < -10)
                Wasted();

            // stoppedTime is set only at the moment the car is slow with a cop in range. It keeps
            // running if the cop then leaves, and any speed above the threshold clears it.
            if (vehicle.sqrVelMag <= bustedVelocityThresholdSq)
            {
                if (stoppedTime == 0 && copSpawnerRef.NearestMobDistanceSq(playerDestroyable.transform.position) <= bustedDistanceSq)
                    stoppedTime = Time.time;
            }
            else
            {
                stoppedTime = 0;
            }

            // For example, with bustedTimeout 1 the player is busted after one second stopped near
            // a cop, counted only after the first 10 s of the run.
            if (bustedProgress >= 1)
            {
                stoppedTime = 0;
                Busted();
            }

            // At 0.05 per second, threat climbs from 1 to the cap of 6 in 100 s without cop hits.
            threatLevel += deltaTime * 0.05f;
            threatLevel = threatLevel > 6 ? 6 : threatLevel;

            yield return new WaitForSeconds(0.3f);
        }
    }

    private void Wasted()
    {
        GameRoot.Game.EndGame(GameManager.EndGameType.Killed);
    }

    private void Busted()
    {
        GameRoot.Game.EndGame(GameManager.EndGameType.Busted);
    }

    /// <summary>
    /// Destruction of the player's DestroyableObject ends the run the same way as falling off the
    /// map.
    /// </summary>
    private void HandlePlayerKilled(DestroyableObject obj, GameObject source)
    {
        Wasted();
    }

    #region Inventory

    /// <summary>
    /// Positive amounts are given to the store and added to cashEarned in the global stats and,
    /// once spawned, the car stats. Zero or negative amounts take -amount and add it to the global
    /// cashSpent. The event, sound and popup follow in that order.
    /// </summary>
    public void AddMoney(int amount, bool withSound = true, bool withPopup = false)
    {
        if (amount > 0)
        {
            SoomlaAssets.COINS.Give(amount);
            money += amount;

            globalStats.cashEarned += amount;
            if (carStats != null) carStats.cashEarned += amount;
        }
        else
        {
            SoomlaAssets.COINS.Take(-amount);
            money += amount;

            globalStats.cashSpent -= amount;
        }

        if (onMoneyChanged != null)
        {
            onMoneyChanged(amount, money);
        }



        if (withSound)
            GameRoot.Sound.Play2DSound(SoundManager.SoundClipTypes.CoinPickups);

        if (withPopup)
            GameRoot.UI.ShowGiftOverlay(amount);
    }

    /// <summary>
    /// Checks the local money property. With money 50, price 30 leaves 20 and returns true; price
    /// 60 changes nothing and returns false.
    /// </summary>
    public bool TryToBuy(int price, bool withSound = true)
    {
        if (money >= price)
        {
            this.AddMoney(-price, withSound);
            return true;
        }

        return false;
    }

    /// <summary>
    /// Advances the matching group and shows either "found n/total" or the all-found message once
    /// total is reached. Package counts in both stats rise even when no group matches, so carStats
    /// must already be set by SpawnPlayer.
    /// </summary>
    public void Pickup(PickupGroupType group, string uid)
    {
        var pickup = Array.Find(this.pickups, delegate(PickupGroup match)
          {
              return match.pickupGroup == group;
          });

        if (pickup != null)
        {
            pickup.progress++;

            if (pickup.progress < pickup.total)
                GameRoot.UI.ShowMessage(GameRoot.Local.GetText("Menu.PackagesFound") + " " + pickup.progress + "/" + pickup.total);
            else
                GameRoot.UI.ShowMessage(GameRoot.Local.GetText("Menu.AllPackages"));
            
        }

        globalStats.packetsFound++;
        carStats.packetsFound++;
    }

    /// <summary>
    /// True once the group's progress has reached its total; unknown groups give false.
    /// </summary>
    public bool ValidatePickup(PickupGroupType pickupType)
    {
        var pickup = Array.Find(this.pickups, delegate(PickupGroup match)
          {
              return match.pickupGroup == pickupType;
          });

        if (pickup != null)
            return pickup.progress >= pickup.total;

        return false;
    }

    /// <summary>
    /// Returns null when no group matches.
    /// </summary>
    public PickupGroup GetPickupByType(PickupGroupType pickupType)
    {
        return Array.Find(this.pickups, delegate(PickupGroup match)
          {
              return match.pickupGroup == pickupType;
          });
    }

    #endregion

    #region Play

    #region Game Play Methods (PoolingObject callbacks)

    /// <summary>
    /// Replaces the player car: it destroys the current one, despawns the other mobs and spawns a
    /// new car. It then fires onRespawnPlayer for the camera, and in the menu switches to AI mode
    /// and preloads the spawners.
    /// </summary>
    public void RespawnPlayer()
    {
        if (GameRoot.Player != null)
            DespawnPlayer();

        if (activeChunk!=null)
        {
            Array.ForEach(activeChunk.otherSpawners, delegate(MobSpawner spawner)
            {
                spawner.DespawnAll();
            });
        }

        SpawnPlayer();

        //camera follow set
        if (onRespawnPlayer != null)
            onRespawnPlayer();

        if (GameRoot.Game.gameState == GameManager.GameplayStates.Menu)
        {
            ActivateMenuAIMode();

            if (activeChunk != null)
            {
                Array.ForEach(activeChunk.otherSpawners, delegate(MobSpawner spawner)
                {
                    spawner.Preload();
                });
            }
        }
    }

    /// <summary>
    /// Both handlers unsubscribe themselves when they fire, so each load subscribes them once.
    /// </summary>
    private void LoadGameplayLevel(bool withOverlay = true)
    {
        GameRoot.Loader.onLevelLoadingDone += HandleLevelLoadingDone;
        GameRoot.Loader.onChunckLoaded += HandleChunkLoaded;

        GameRoot.Loader.LoadLevel(GameRoot.Game.Gameplay.selectedLevel, false, !afterPreloader, withOverlay);
        afterPreloader = false;
    }

    /// <summary>
    /// Despawns all mobs, destroys the chunk object and destroys the player car.
    /// </summary>
    private void UnloadCurrentLevel()
    {
        if (activeChunk != null)
        {
            activeChunk.copSpawner.DespawnAll();
            Array.ForEach(activeChunk.otherSpawners, delegate(MobSpawner spawner)
            {
                spawner.DespawnAll();
            });

            GameObject.Destroy(activeChunk.gameObject);
            DespawnPlayer();
        }
    }

    void HandleLevelLoadingDone(int levelIdx)
    {
        GameRoot.Loader.onLevelLoadingDone -= HandleLevelLoadingDone;
    }

    /// <summary>
    /// Caches the chunk's spawn points and cop spawner, applies quality to the new sun, then spawns
    /// the car.
    /// </summary>
    void HandleChunkLoaded(LoaderChunk chunk)
    {
        GameRoot.Loader.onChunckLoaded -= HandleChunkLoaded;

        activeChunk = chunk;
        spawnPoints = chunk.spawnPoints;
        copSpawnerRef = chunk.copSpawner;

        ProcessQuality(GameRoot.Quality.currentQualitySettings);
        RespawnPlayer();
    }

    /// <summary>
    /// Locks controls and snaps the car to the nearest walkable node of the first A* graph. It then
    /// adds a CarAI with fixed tuning, points all spawners at the car, and disables the cop spawner
    /// so no cops appear in the menu.
    /// </summary>
    void ActivateMenuAIMode()
    {
        GameRoot.Game.LockControls(true);

        Vector3 playerPos = playerTransform.position;

        //set player at navigation
        AstarPath ap = AstarPath.active;
        if (ap != null)
        {
            if (ap.graphs.Length > 0)
            {
                var graph = ap.graphs[0];
                var info = graph.GetNearest(playerPos, Pathfinding.NNConstraint.Default);
                if (info.node.Walkable)
                    playerPos = info.clampedPosition;
            }
        }

        playerTransform.position = playerPos;

        //add CarAI to player
        CarAI ai = playerTransform.gameObject.AddComponent<CarAI>();
        ai.roadLaneOffset.x = 3;
        ai.nodeApproachDistanceSq = 10;
        ai.accelerationSpeed = 8;
        ai.turnSmoothing = 5;
        ai.obstaclePeekDistance = 5;
        ai.obstacleStopDistance = 3;
        ai.spawnOffset = GameRoot.Player.spawnOffset;
        // Builds one obstacle mask by OR-ing the bits of four named layers.
        ai.obstacleLayers = 1 << LayerMask.NameToLayer("Default") |
                                1 << LayerMask.NameToLayer("Vehicles") |
                                1 << LayerMask.NameToLayer("Buildings") |
                                1 << LayerMask.NameToLayer("Human");
        ai.CalculatePeekOffset();
        ai.AlignCar();

        activeChunk.copSpawner.activatorTransform = playerTransform;
        activeChunk.copSpawner.enabled = false;

        Array.ForEach(activeChunk.otherSpawners, delegate(MobSpawner spawner)
        {
            spawner.activatorTransform = playerTransform;
        });
    }

    /// <summary>
    /// Instantiates the selected player's prefab 0.8 above a random spawn point, adds input, and
    /// sets up the camera follow. It caches the vehicle, transform, DestroyableObject and carStats
    /// that the rest of the class reads, and needs spawnPoints from HandleChunkLoaded.
    /// </summary>
    void SpawnPlayer()
    {
        PlayerData selectedParams = GameRoot.Players.selectedPlayer;

        GameObject playerObject = GameObject.Instantiate(selectedParams.playerPrefab.gameObject);
        Player player = playerObject.GetComponent<Player>();
        GameRoot.Players.SetPlayer(player);

        player.gameObject.AddComponent<GotGotInput>();

        Transform spawnPoint = spawnPoints[UnityEngine.Random.Range(0, spawnPoints.Length)];
        player.transform.position = spawnPoint.transform.position + Vector3.up * 0.8f;
        player.transform.rotation = spawnPoint.transform.rotation;

        Camera cam = Camera.main;
        CameraFollow cameraFollow = cam.GetComponent<CameraFollow>();
        cameraFollow.player = player.transform;
        cameraFollow.Reset();
        vehicle = playerObject.GetComponent<VehicleParent>();

        carStats = GameRoot.Players.selectedPlayer.currentStats;
        playerTransform = vehicle.GetComponent<Transform>();
        playerDestroyable = playerTransform.GetComponent<DestroyableObject>();
    }

    void DespawnPlayer()
    {
        GameObject.Destroy(GameRoot.Player.gameObject);
    }
    #endregion

    #region UI events

    /// <summary>
    /// The tear-down runs in ReplayAfterOverlayShown once the loader overlay has finished showing.
    /// </summary>
    public void Replay()
    {
        GameRoot.Loader.loaderOverlay.onShowComplete += ReplayAfterOverlayShown;
        GameRoot.Loader.loaderOverlay.Show();
    }

    /// <summary>
    /// Unsubscribes first so the handler runs once per Replay, then picks the level, unloads, stops
    /// the end effect and enters the Menu state.
    /// </summary>
    void ReplayAfterOverlayShown(MenuPanel panel)
    {
        GameRoot.Loader.loaderOverlay.onShowComplete -= ReplayAfterOverlayShown;
        
        SelectNewLevel();
        UnloadCurrentLevel();
        if (endGameEffect != null)
        {
            endGameEffect.Deactivate();
        }

        GameRoot.States.ChangeState(GameRoot.States.Menu);
    }

    public void Play()
    {
        GameRoot.UI.ClearAllMessages();
        GameRoot.States.ChangeState(GameRoot.States.Game);
    }
    #endregion

    /// <summary>
    /// Does nothing unless a run is started. Coins pay coinPickupAmount directly. Other categories
    /// pay a bonus coin on every Nth hit, so trafficCarsPeriod 3 pays on the 3rd, 6th and later
    /// hits. Props, lamps and traffic lights share one counter, and other types only raise the
    /// event.
    /// </summary>
    public void ActivateObject(ScoringObject obj)
    {
        if (GameRoot.Game.gameState != GameManager.GameplayStates.Started) return;
        
        switch (obj.objectType)
        {
            case "coins":
                AddMoney(coinPickupAmount, true, false);
                break;
            case "cops":
                threatLevel += 0.1f;
                gameSessionCounters.copCarsPeriod++;
                if (gameSessionCounters.copCarsPeriod % gameplayBonuses.copCarsPeriod == 0)
                    AddBonusCoin();
                break;
            case "pedestrians":
                gameSessionCounters.pedestriansPeriod ++;
                if (gameSessionCounters.pedestriansPeriod % gameplayBonuses.pedestriansPeriod == 0)
                    AddBonusCoin();
                break;
            case "traffic":
                gameSessionCounters.trafficCarsPeriod ++;
                if (gameSessionCounters.trafficCarsPeriod % gameplayBonuses.trafficCarsPeriod == 0)
                    AddBonusCoin();
                break;
            case "props":
                gameSessionCounters.propsHitPeriod ++;
                if (gameSessionCounters.propsHitPeriod % gameplayBonuses.propsHitPeriod == 0)
                    AddBonusCoin();
                break;
            case "lamps":
                gameSessionCounters.propsHitPeriod ++;
                if (gameSessionCounters.propsHitPeriod % gameplayBonuses.propsHitPeriod == 0)
                    AddBonusCoin();
                break;
            case "trafficLights":
                gameSessionCounters.propsHitPeriod++;
                if (gameSessionCounters.propsHitPeriod % gameplayBonuses.propsHitPeriod == 0)
                    AddBonusCoin();
                break;
        }

        if (onActivateObject != null)
            onActivateObject(obj.objectType);
    }

    /// <summary>
    /// Picks a car of the class, unlocks it if it is locked, equips it and shows the win panel.
    /// When no car is found, it shows an error and returns to the Menu state.
    /// </summary>
    public void GivePrize(PlayerData.CarClass carType)
    {
        PlayerData playerData = GenerateRandomCarOfType(carType);
        if (playerData == null)
        {
            GameRoot.UI.ShowMessage("Error > not found any cars for type: " + carType);
            GameRoot.States.ChangeState(GameRoot.States.Menu);
        }
        else if (!playerData.unlocked)
        {
            GameRoot.Players.UnlockCar(playerData.playerId);
            GameRoot.Players.EquipCar(playerData.playerId);
            GameRoot.UI.winPanel.Show(playerData.playerId);
        }
        else
        {
            GameRoot.Players.EquipCar(playerData.playerId);
            GameRoot.UI.winPanel.Show(playerData.playerId);
        }

        if (onPrizeGiven != null)
            onPrizeGiven(playerData);
    }

    /// <summary>
    /// Prefers locked cars so the prize unlocks something new; once every car of the class is
    /// unlocked, it picks any car of that class.
    /// </summary>
    private PlayerData GenerateRandomCarOfType(PlayerData.CarClass carType)
    {
        var carArray = Array.FindAll(GameRoot.Players.players, delegate(PlayerData match)
        {
            return match.carClass == carType;
        });
        if (carArray != null)
        {
            PlayerData[] lockedCars = Array.FindAll(carArray, delegate(PlayerData match)
            {
                return match.unlocked == false;
            });

            if (lockedCars == null || lockedCars.Length == 0)
                return carArray[UnityEngine.Random.Range(0, carArray.Length)];
            else
                return lockedCars[UnityEngine.Random.Range(0, lockedCars.Length)];
        }

        return null;
    }

    /// <summary>
    /// Credits the ads manager's current video bonus, with the coin sound.
    /// </summary>
    public void AddVideoReward()
    {
        var reward = GameRoot.Ads.currentVideoBonus;
        AddMoney(reward, true, false);
    }

    /// <summary>
    /// The pause panel is shown only during a started run.
    /// </summary>
    public override void PauseGame ()
    {
        base.PauseGame();
        if (GameRoot.Game.gameState == GameManager.GameplayStates.Started)
        {
            GameRoot.UI.pauseUI.Show();
        }
    }

    /// <summary>
    /// Hides the pause panel only during a started run, matching PauseGame.
    /// </summary>
    public override void UnpauseGame()
    {
        base.UnpauseGame();
        if (GameRoot.Game.gameState == GameManager.GameplayStates.Started)
        {
            GameRoot.UI.pauseUI.Hide();
        }
    }

    /// <summary>
    /// One coin with sound, followed by the bonus event.
    /// </summary>
    private void AddBonusCoin()
    {
        AddMoney(1, true, false);
        if (onBonusCoinAdded != null)
            onBonusCoinAdded();
    }

    /// <summary>
    /// Sets and persists the chosen level, moves to the End state, then goes through the normal
    /// Replay path.
    /// </summary>
    public void ReplayAtLevel(int levelIdx)
    {
        selectedLevel = levelIdx;
        levelAttempts = -1; // SelectNewLevel in Replay counts this try: the chosen level starts afresh
        PlayerPrefsExt.Set<int>(PlayerPrefsExt.PrefKeys.LastLevel, selectedLevel);

        GameRoot.States.ChangeState(GameRoot.States.End);
        Replay();
    }

    #region Properties
    public float hp
    {
        // Ratio of the remaining hp to the total hp.
        get { return playerDestroyable.hp/playerDestroyable.totalHp; }
    }

    public float speed
    {
        get { return vehicle.velMag; }
    }

    public string speedFormatted
    {
        // Doubles velMag and rounds it with group separators, so 12.4 shows as "25".
        get { return (vehicle.velMag * 2).ToString("N0"); }
    }

    public string distanceFormatted
    {
        // Shown in thousands with one decimal, so 1530 shows as "1.5".
        get { return (globalStats.distanceTravelled / 1000.0f).ToString("F1"); }
    }

    public float distance
    {
        get { return globalStats.distanceTravelled; }
    }

    public string moneyFormatted
    {
        get { return money.ToString("N0"); }
    }

    public float gameplayTime
    {
        get { return Time.time - gameStartTime; }
    }

    [Serializable]
    public class GameplayBonuses
    {
        public int timePeriod = 5;
        public int pedestriansPeriod = 5;
        public int trafficCarsPeriod = 3;
        public int copCarsPeriod = 1;
        public int propsHitPeriod = 5;
    }

    /// <summary>
    /// Stays 0 until the car is stopped near a cop and the run is over 10 s old. After that it is
    /// elapsed stop time over bustedTimeout, so 0.6 s with timeout 1 gives 0.6.
    /// </summary>
    public float bustedProgress
    {
        get {
            if (stoppedTime != 0 && Time.time - gameStartTime > 10)
                return (Time.time - stoppedTime)/bustedTimeout;

            return 0;
        }
    }

    public int timeBonus
    {
        // Rounds up, so 23 s with period 5 shows 5, while EndGame rounds down and pays 4.
        get { return Mathf.CeilToInt((Time.time - gameStartTime) / gameplayBonuses.timePeriod); }
    }
    #endregion Properties

    #endregion
}
