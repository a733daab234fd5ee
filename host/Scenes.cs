// The start: does Unity's part. Builds scene 0 and the level scenes (2, 3) in code, as the editor's scenes
// hold them, with blank placeholder art and clips; runs the typed commands and prints the screen.
using System;
using System.Globalization;
using System.Linq;
using System.Text;
using Pathfinding;
using Soomla.Store;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;
using Object = UnityEngine.Object;

public static class Scenes {
	/// <summary>
	/// The level walls and the metal sound binding use this one shared instance, so the wall's
	/// material is the very object bound to the crash-metal clip.
	/// </summary>
	static readonly PhysicMaterial metal = new PhysicMaterial("Metal");

	public static void Start() {
		// Builders are keyed by the index given to Application.LoadLevel. Indices 2 and 3 are the
		// levelIdx values in BuildMain, with square sides of 80 and 120.
		Engine.scenes[0] = BuildMain;
		Engine.scenes[2] = () => BuildLevel(2, 80);
		Engine.scenes[3] = () => BuildLevel(3, 120);
		Application.LoadLevel(0);
		// This is the same call that "wait 1" makes, run before the first screen is printed.
		Engine.Run(1);
	}

	/// <summary>
	/// A null parent makes a scene root. The object is set active or inactive before any component
	/// is added to it.
	/// </summary>
	static GameObject Make(string name, Transform parent, bool active = true) {
		var go = new GameObject(name);
		go.transform.SetParent(parent);
		go.SetActive(active);
		return go;
	}

	static T Add<T>(string name, Transform parent, bool active = true) where T : Component {
		return Make(name, parent, active).AddComponent<T>();
	}

	static Text Label(string name, Component parent, string text = "") {
		var label = Add<Text>(name, parent.transform);
		label.text = text;
		return label;
	}

	// a button; onClick holds the calls that the scene's onClick would
	static Button Btn(string name, Component parent, Action onClick = null) {
		var button = Add<Button>(name, parent.transform);
		button.gameObject.AddComponent<Image>();
		if (onClick != null)
			button.onClick.AddListener(onClick);
		return button;
	}

	/// <summary>
	/// A label child is made only when label is not null. An empty string still makes one, and
	/// Screen leaves it out until it gets text.
	/// </summary>
	static T Cmd<T>(string name, Component parent, string label = null) where T : ButtonCommand {
		var button = Btn(name, parent);
		if (label != null)
			Label(name + "Label", button, label);
		return button.gameObject.AddComponent<T>();
	}

	/// <summary>
	/// Every panel gets an Image, so Covered finds a Graphic on it when the panel lies over
	/// another. Panels start hidden unless active is true.
	/// </summary>
	static T Panel<T>(string name, Transform parent, bool active = false) where T : MenuPanel {
		var panel = Add<T>(name, parent, active);
		panel.gameObject.AddComponent<Image>();
		return panel;
	}

	static Slider Slide(string name, Component parent, Action<float> onValueChanged, float value = 0) {
		var slider = Add<Slider>(name, parent.transform);
		// The starting value is set before the listener is added, so building the settings sliders
		// does not call the volume handlers.
		slider.value = value;
		if (onValueChanged != null)
			slider.onValueChanged.AddListener(onValueChanged);
		return slider;
	}

	static AudioClip Clip(string name, float seconds = 1) {
		// The sample count is seconds × 44100, mono; a 90-second music clip has 3,969,000 samples.
		return AudioClip.Create(name, (int)(44100 * seconds), 1, 44100, false);
	}

	static T Place<T>(string name, Transform parent, Vector3 position) where T : Component {
		var c = Add<T>(name, parent);
		c.transform.position = position;
		return c;
	}

	static void BuildMain() {
		// All managers sit on this one root object. The states are its inactive children, and the
		// UI hangs under a separate Canvas root.
		var root = Make("GameRoot", null);
		root.AddComponent<GameRoot>();
		var game = root.AddComponent<GameManager>();
		var gameplay = game.Gameplay = root.AddComponent<GotGotExtension>();
		var states = root.AddComponent<StateManager>();
		var ui = root.AddComponent<UIManager>();
		var sound = root.AddComponent<SoundManager>();
		var players = root.AddComponent<PlayersManager>();
		root.AddComponent<LocalizationManager>();
		// Quality levels by index: 0 is plain, 1 adds flares, and 2 adds flares and shadows.
		root.AddComponent<QualityManager>().qualitySettings = new[] {
			new QualityManager.QualitySetting(),
			new QualityManager.QualitySetting { showFlare = true },
			new QualityManager.QualitySetting { showFlare = true, showShadows = true }
		};
		root.AddComponent<ScoresManager>();
		root.AddComponent<AdsManager>();
		root.AddComponent<StoreManager>();
		var loader = root.AddComponent<LevelLoader>();

		var camera = Make("Main Camera", null);
		// Camera.main finds the camera by this tag, and Covered passes Camera.main to its
		// raycasts.
		camera.tag = "MainCamera";
		camera.transform.position = new Vector3(0, 20, -10);
		camera.AddComponent<Camera>();
		camera.AddComponent<FlareLayer>();
		camera.AddComponent<CameraFollow>();

		sound.audioFollower = Add<AudioListenerFollower>("AudioListener", null);
		sound.musicClips = new[] { Clip("music-1", 90), Clip("music-2", 90), Clip("music-3", 90), Clip("music-4", 90) };
		sound.musicMixer = new AudioMixer();
		sound.sfxMixer = new AudioMixer();
		sound.soundBinding = new[] { new SoundManager.MaterialSound { material = metal, sounds = new[] { Clip("crash-metal") } } };
		sound.defaultCollisionSounds = new[] { Clip("crash") };
		sound.soundClipBindings = new[] { new SoundManager.SoundClipBinding { type = SoundManager.SoundClipTypes.CoinPickups, audioClips = new[] { Clip("coin") } } };

		// Makes one player per EquippableVG in the store assets, each with a car prefab named by
		// its item id; playerId is that store id.
		players.players = new SoomlaAssets().GetGoods().OfType<EquippableVG>().Select(car => new PlayerData { playerId = car.ItemId, playerPrefab = Car(car.ItemId) }).ToArray();

		gameplay.pickups = new[] { new GotGotExtension.PickupGroup { pickupGroup = GotGotExtension.PickupGroupType.None, total = 3 } };
		// Each levelIdx must be a scene index registered in Start.
		gameplay.levels = new[] { new GotGotExtension.LevelData { name = "Downtown", levelIdx = 2 }, new GotGotExtension.LevelData { name = "Harbour", levelIdx = 3 } };
		gameplay.gameplayBonuses = new GotGotExtension.GameplayBonuses();
		// The objectType values match the ScoringObject types placed in the levels.
		gameplay.achievements = new[] { Achievement(root, "achievement.coins", "coins", 3), Achievement(root, "achievement.cops", "cops", 5) };
		var effect = Engine.Prefab("EndEffect");
		gameplay.endGameEffectPrefab = effect.AddComponent<CameraEffectBase>();
		Label("EndEffectText", effect.transform, "GAME OVER");

		var menu = Add<MenuState>("MenuState", root.transform, false);
		var play = Add<GameState>("GameState", root.transform, false);
		var end = Add<EndState>("EndState", root.transform, false);
		states.Menu = menu;
		states.Game = play;
		states.End = end;

		// The canvas must keep the name Canvas, because Covered stops climbing there. Later
		// children are drawn over earlier ones, so the creation order below is the stacking order
		// Covered checks.
		var canvas = Make("Canvas", null).transform;
		var menuUI = menu.stateUI = Panel<MenuPanel>("MenuUI", canvas);
		var title = menu.titlePanel = Add<MenuPanel>("Title", menuUI.transform, false);
		var select = menu.selectCarPanel = Add<MenuPanel>("SelectCarPanel", menuUI.transform, false);
		// The price labels are named by item id and start empty. SelectCar fills each one from
		// GetItemPriceLabel(label.name), so renaming a label changes what is looked up.
		var prices = new[] { SoomlaAssets.CAR_102_ID, SoomlaAssets.CAR_201_ID, SoomlaAssets.CAR_501_ID }.Select(id => Label(id, select)).ToArray();
		Btn("Play", title, menu.OnStartPlaying);
		Btn("SelectCar", title, () => {
			menu.OnSelectCar();
			Array.ForEach(prices, label => label.text = GameRoot.Store.GetItemPriceLabel(label.name));
		});
		Cmd<OpenSettingsCommand>("Settings", title);
		Cmd<ShowAchievementsCommand>("Achievements", title);
		Cmd<ShowLeaderboardUICommand>("Leaderboard", title);
		Cmd<RateCommand>("Rate", title);
		Cmd<ShareCommand>("Share", title);
		var video = Cmd<WatchVideoCommand>("Video", title);
		video.amoutLabel = Label("VideoBonus", video);
		Cmd<PurchaseNoAdsCommand>("NoAds", title);
		Cmd<RestorePurchaseCommand>("Restore", title);
		Btn("Prize", title, () => ui.ShowOverlay(ui.prizeMachine));
		Btn("TestAds", title, menu.DebugTestAds);
		Btn("Back", select, menu.OnReturnToMenu);
		var colors = Add<ColorSliders>("CarColor", select.transform);
		colors.hue = Slide("Hue", select, null);
		colors.saturation = Slide("Saturation", select, null);
		colors.brightness = Slide("Brightness", select, null);
		colors.brightnessGradient = Add<Image>("BrightnessGradient", select.transform);
		colors.saturationGradient = Add<Image>("SaturationGradient", select.transform);
		colors.saturationBrightness = Add<Image>("SaturationBrightness", select.transform);
		colors.tempResult = Add<Image>("CarColorResult", select.transform);

		var gameUI = play.stateUI = Panel<MenuPanel>("GameUI", canvas);
		Btn("Pause", gameUI, play.OnPauseGame);
		Cmd<ResetCarCommand>("Reset", gameUI);
		var endUI = end.stateUI = Panel<MenuPanel>("EndUI", canvas);
		Btn("Replay", endUI, end.OnReplay);
		// Each lambda captures its own level parameter, so Level2 replays at 2 and Level3 at 3.
		Array.ForEach(gameplay.levels, level => Btn("Level" + level.levelIdx, endUI, () => gameplay.ReplayAtLevel(level.levelIdx)));

		var settings = ui.settingsUI = Panel<MenuPanel>("SettingsUI", canvas);
		Btn("Music", settings, sound.SwitchMusicState);
		// The sliders start at the saved volumes, or at 0.8 and 1 when nothing is saved.
		Slide("MusicVolume", settings, sound.AdjustMusicVolume, PlayerPrefsExt.GetFloat(PlayerPrefsExt.PrefKeys.MusicVol, 0.8f));
		Slide("SfxVolume", settings, sound.AdjustSfxVolume, PlayerPrefsExt.GetFloat(PlayerPrefsExt.PrefKeys.SfxVol, 1));
		Cmd<QaulitySwitchCommand>("Quality", settings, "");
		Cmd<ShadowsSwitchCommand>("Shadows", settings, "");
		// Index 0 is the main scene that BuildMain makes.
		Cmd<LoadLevelCommand>("Restart", settings).levelIdx = 0;
		Cmd<CloseOverlayCommand>("CloseSettings", settings).overlay = settings;

		ui.pauseUI = Panel<MenuPanel>("PauseUI", canvas);
		Btn("Resume", ui.pauseUI, play.OnUnpauseGame);
		var prize = ui.prizeMachine = Panel<PrizeMachineUI>("PrizeMachine", canvas);
		prize.price = 10;
		prize.priceLabel = Label("PrizePrice", prize);
		Btn("Spin", prize, prize.OnPlay);
		Cmd<CloseOverlayCommand>("ClosePrize", prize).overlay = prize;
		var win = ui.winPanel = Panel<WinUI>("WinUI", canvas);
		win.carLabel = Label("WonCar", win);
		Cmd<CloseOverlayCommand>("CloseWin", win).overlay = win;
		var gift = ui.giftPanel = Panel<GiftUI>("GiftUI", canvas);
		gift.amountLabel = Label("GiftAmount", gift);
		gift.messageLabel = Label("GiftMessage", gift);
		Cmd<CloseOverlayCommand>("CloseGift", gift).overlay = gift;
		ui.messageBox = Add<MultilineMessageBox>("Messages", canvas);
		ui.messageBox.gameObject.AddComponent<ClickThroughUI>();
		ui.messageBox.label = Label("MessageText", ui.messageBox);
		loader.loaderOverlay = Panel<MenuPanel>("LoaderOverlay", canvas);
		// The preloader is the last canvas child and the only panel created active. Until it is
		// hidden, it covers the buttons of every earlier panel whenever its Image takes the
		// raycast.
		ui.preloaderUI = Panel<MenuPanel>("Preloader", canvas, true);
		var hint = Engine.Prefab("HintBox");
		hint.AddComponent<RectTransform>();
		ui.hintBoxPrefab = hint.AddComponent<HintBox>();
		ui.hintBoxPrefab.titleLabel = Label("HintTitle", hint.transform);
		ui.hintBoxPrefab.hintLabel = Label("HintText", hint.transform);

		Label("DebugText", Add<DebugHUD>("DebugHUD", null));
		Add<DestroyInRelease>("DebugGrid", null);
	}

	static Player Car(string id) {
		var car = Engine.Prefab(id);
		// The car is tagged Player on the Vehicles layer. The returned Player component is the
		// prefab kept in PlayerData.
		car.tag = "Player";
		car.layer = LayerMask.NameToLayer("Vehicles");
		car.AddComponent<VehicleParent>();
		car.AddComponent<Rigidbody>();
		car.AddComponent<SphereCollider>().radius = 1;
		car.AddComponent<DestroyableObject>().damagePerSpeed = 3;
		var player = car.AddComponent<Player>();
		player.spawnOffset = Vector3.up * 0.8f;
		return player;
	}

	static AchievementBase Achievement(GameObject root, string id, string objectType, int totalSteps) {
		// AchievementBase goes on the root itself; each call adds a separate instance.
		var achievement = root.AddComponent<AchievementBase>();
		achievement.achievementId = id;
		achievement.objectType = objectType;
		achievement.totalSteps = totalSteps;
		return achievement;
	}

	/// <summary>
	/// Shared by cops and pedestrians: it adds a sphere collider on the named layer and a
	/// ScoringObject of the given type.
	/// </summary>
	static GameObject Mob(string name, string layer, string objectType, float radius) {
		var mob = Engine.Prefab(name);
		mob.layer = LayerMask.NameToLayer(layer);
		mob.AddComponent<SphereCollider>().radius = radius;
		mob.AddComponent<ScoringObject>().objectType = objectType;
		return mob;
	}

	// a loop of eight nodes around a square of the given size, margin metres outside it
	static NavGraph Loop(float size, float margin) {
		// These are corners and edge midpoints in order round the square, as fractions of the
		// side. Each maps to fraction × (size + 2 × margin) − margin; for size 80 and margin 8,
		// corners sit at -8 and 88 and midpoints at 40.
		float[] xs = { 0, 0.5f, 1, 1, 1, 0.5f, 0, 0 }, zs = { 0, 0, 0, 0.5f, 1, 1, 1, 0.5f };
		var graph = new NavGraph();
		for (int i = 0; i < xs.Length; i++) {
			graph.AddNode(new Vector3(xs[i] * (size + 2 * margin) - margin, 0, zs[i] * (size + 2 * margin) - margin));
			// Each node connects to the one before it, and the line after this loop joins last to
			// first, so the eight nodes form one ring.
			if (i > 0)
				graph.Connect(graph.nodes[i - 1], graph.nodes[i]);
		}
		graph.Connect(graph.nodes[xs.Length - 1], graph.nodes[0]);
		return graph;
	}

	static void BuildLevel(int index, float size) {
		var chunk = Add<LoaderChunk>("Level" + index, null);
		var level = chunk.transform;
		var center = new Vector3(size / 2, 0, size / 2);
		// Graph 0 runs along the square's edge, which CarAI follows. Graph 1 lies 8 outside it and
		// is the one the pedestrian spawner uses through graphIndex 1.
		Add<AstarPath>("AStar", level).graphs = new[] { Loop(size, 0), Loop(size, 8) };
		chunk.sun = Add<Light>("Sun", level);
		chunk.sun.type = LightType.Directional;
		// The spawn points sit at opposite corners, (0,0,0) and (size,0,size), facing +x and -x;
		// both are corners of graph 0.
		chunk.spawnPoints = new[] { Place<Transform>("SpawnPoint1", level, Vector3.zero), Place<Transform>("SpawnPoint2", level, new Vector3(size, 0, size)) };
		chunk.spawnPoints[0].rotation = Quaternion.LookRotation(new Vector3(1, 0, 0));
		chunk.spawnPoints[1].rotation = Quaternion.LookRotation(new Vector3(-1, 0, 0));

		// Cops score as "cops", the type the second achievement counts.
		var cop = Mob("Cop", "Vehicles", "cops", 1);
		cop.AddComponent<Rigidbody>();
		cop.AddComponent<HelicopterAI>();
		chunk.copSpawner = Add<MobSpawner>("CopSpawner", level);
		chunk.copSpawner.mobPrefab = cop;
		var pedestrians = Add<NavPointSpawner>("PedestrianSpawner", level);
		pedestrians.graphIndex = 1;
		pedestrians.mobPrefab = Mob("Pedestrian", "Human", "pedestrians", 0.5f);
		chunk.otherSpawners = new MobSpawner[] { pedestrians };

		string[] types = { "coins", "coins", "coins", "traffic", "props", "lamps", "trafficLights" };
		string[] names = { "Coin1", "Coin2", "Coin3", "TrafficCar", "Hydrant", "Lamp", "TrafficLight" };
		for (int i = 0; i < types.Length; i++) {
			// Places seven things on a circle of radius 15 round the centre. The angle is i × 360
			// / 7 in integers: 0, 51, 102, 154, 205, 257 and 308 degrees. For size 80, Coin1 lands
			// at (40,0,55).
			var thing = Place<SphereCollider>(names[i], level, center + Quaternion.AngleAxis(i * 360 / types.Length, Vector3.up) * Vector3.forward * 15);
			// Only coins are triggers; the other things are solid colliders.
			thing.isTrigger = types[i] == "coins";
			thing.gameObject.AddComponent<ScoringObject>().objectType = types[i];
		}
		var wall = Place<SphereCollider>("Wall", level, center);
		wall.radius = 3;
		wall.sharedMaterial = metal;
		wall.gameObject.layer = LayerMask.NameToLayer("Buildings");
		Make("Pit", level).transform.position = new Vector3(0, -20, 0);
		// The zone sits a quarter side toward -x from the centre, at (20,0,40) for size 80.
		var zone = Place<SphereCollider>("MessageZone", level, center + new Vector3(-size / 4, 0, 0));
		zone.isTrigger = true;
		zone.radius = 3;
		zone.gameObject.AddComponent<ShowMessageCommand>().messageText = "Hint.Bridge";
	}

	// click NAME, slide NAME VALUE, hit NAME, axis NAME VALUE, wait SECONDS
	public static void Do(string line) {
		// Empty words are dropped, so extra spaces do no harm.
		var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		// The name may also match an instantiated copy with the (Clone) suffix; the first match
		// found wins.
		var target = words.Length > 1 ? Object.FindObjectsOfType<Transform>().FirstOrDefault(t => t.name == words[1] || t.name == words[1] + "(Clone)") : null;
		// Invariant culture means decimals always take a point. A bad number, a missing name, or a
		// slide or hit on a name not found throws, and Program prints "cannot: …".
		float value = words.Length > 2 ? float.Parse(words[2], CultureInfo.InvariantCulture) : 0;
		switch (words.Length == 0 ? "" : words[0]) {
		case "click":
			var button = target == null ? null : target.GetComponent<Button>();
			// A click needs an interactable button that no later canvas panel covers.
			if (button != null && button.interactable && !Covered(target))
				button.onClick.Invoke();
			else
				Console.WriteLine("nothing to click: " + words[1]);
			break;
		case "slide":
			target.GetComponent<Slider>().value = value;
			break;
		case "hit":
			// Puts the player's car at the target, e.g. "hit Coin1" moves it onto the first coin.
			GameRoot.Player.transform.position = target.position;
			break;
		case "axis":
			// "axis Vertical 1" stores 1 under the name GotGotInput passes to Input.GetAxis for
			// throttle.
			Engine.axes[words[1]] = value;
			break;
		case "wait":
			Engine.Run(float.Parse(words[1], CultureInfo.InvariantCulture));
			// Returns without the extra 0.1 s step that the other commands take.
			return;
		default:
			Console.WriteLine("commands: click NAME, slide NAME VALUE, hit NAME, axis NAME VALUE, wait SECONDS");
			return;
		}
		// Each acting command advances 0.1 s, so its effect shows on the next screen.
		Engine.Run(0.1f);
	}

	// a panel drawn over the button's panel takes the click, unless its graphic lets it through
	static bool Covered(Transform button) {
		var panel = button;
		// Climbs to the ancestor directly under Canvas, which is the button's panel.
		while (panel.parent != null && panel.parent.name != "Canvas")
			panel = panel.parent;
		// Walks the panel's later siblings from the last back to the panel; none are checked when
		// the panel has no parent. For example, Play sits in MenuUI, child 0, so an active
		// SettingsUI at child 3 covers it if its Image takes the raycast.
		for (int i = panel.parent == null ? 0 : panel.parent.childCount; i > 0 && panel.parent.GetChild(i - 1) != panel; i--) {
			var over = panel.parent.GetChild(i - 1).GetComponent<Graphic>();
			// Only the sibling's own active flag is checked, and the raycast uses the zero point.
			if (over != null && over.gameObject.activeSelf && over.Raycast(new Vector2(), Camera.main))
				return true;
		}
		return false;
	}

	public static string Screen() {
		var screen = new StringBuilder();
		// Before the managers exist, the state shows as "-".
		var state = GameRoot.States == null ? null : GameRoot.States.activeState;
		screen.AppendLine("state: " + (state == null ? "-" : state.name));
		screen.AppendLine("panels: " + string.Join(", ", Object.FindObjectsOfType<MenuPanel>().Select(p => p.name)));
		foreach (var text in Object.FindObjectsOfType<Text>().Where(t => t.text != ""))
			screen.AppendLine("  " + text.name + ": " + text.text.Replace("\n", " | "));
		foreach (var slider in Object.FindObjectsOfType<Slider>())
			screen.AppendLine("  " + slider.name + ": " + slider.value.ToString("F2"));
		// The game line appears only once GameRoot is initialized and a player car exists.
		if (GameRoot.isInitalized && GameRoot.Player != null) {
			var gameplay = GameRoot.Game.Gameplay;
			screen.AppendLine("coins " + gameplay.moneyFormatted + ", car " + GameRoot.Players.selectedPlayer.playerId
				+ ", hp " + GameRoot.Player.GetComponent<DestroyableObject>().hp.ToString("F0")
				+ ", speed " + (GameRoot.Player.GetComponent<VehicleParent>().velMag * 2).ToString("F0")
				+ ", threat " + gameplay.threatLevel.ToString("F2") + ", distance " + gameplay.distanceFormatted + " km"
				+ ", level " + gameplay.selectedLevel + ", music " + (GameRoot.Sound.isMusicEnabled ? "on" : "off"));
		}
		return screen.ToString();
	}
}
