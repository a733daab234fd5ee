using System.Collections.Generic;
using System.Linq;
using Soomla.Store;
using UnityEngine;
using Xunit;

// one test for each thing the game does, played from the start
public class Jobs : Play {
	[Fact]
	public void FirstStart() {
		Boot();
		var cam = Camera.main.transform;
		// A first start has no money, the first car, the menu and Level2.
		Assert.Equal((0, 0, "cars.car101", "MenuState", "Level2"), (G.money, SoomlaAssets.COINS.GetBalance(), GameRoot.Players.selectedPlayer.playerId, State, Level));
		Assert.True(Car.GetComponent<CarAI>().enabled);
		// In the menu CarAI drives the car at a steady 8, within three decimals.
		Assert.Equal(8, Speed, 3);
		Assert.Same(Car, cam.GetComponent<CameraFollow>().player);
		// The target is (x-5, 20, z-10): a fixed height of 20 whatever the car's y, 5 left of and
		// 10 behind the car. Up to 3 units of lag are allowed.
		Assert.InRange(Vector3.Distance(cam.position, Car.position + new Vector3(-5, 20 - Car.position.y, -10)), 0, 3);
		Assert.Contains("Sound > play music-", Out());
	}

	[Fact]
	public void SecondStartKeepsProgress() {
		Boot();
		G.AddMoney(100);
		Do("click Prize", "click Spin", "click CloseWin", "click Video", "click Settings", "slide MusicVolume 0.3", "click Music", "click CloseSettings");
		for (int i = 0; i < 3; i++) {
			Do("click Play");
			Do(Crash);
			Do("click Replay", "wait 0.3");
		}
		var car = GameRoot.Players.selectedPlayer;
		// The last three items are the values expected after the restart: level 3 after three
		// replays, volume 0.3, music toggled off.
		var before = (G.money, car.playerId, G.distance, car.currentStats.distanceTravelled, 3, 0.3f, false);
		Assert.True(before.Item1 > 0 && before.Item3 > 10 && before.Item2 != "cars.car101");
		// Same prefs file, so everything in the tuple must survive the restart.
		Boot(true);
		car = GameRoot.Players.selectedPlayer;
		Assert.Equal(before, (G.money, car.playerId, G.distance, car.currentStats.distanceTravelled, G.selectedLevel, GameRoot.Sound.musicVolume, GameRoot.Sound.isMusicEnabled));
		Assert.Equal("Level3", Level);
		// Music was switched off before the restart, so none may start.
		Assert.DoesNotContain("play music", Out());
		Assert.Contains("  MusicVolume: 0.30\n", Do("click Settings"));
	}

	[Fact]
	public void SelectCarAndBack() {
		Boot();
		var s = Do("click SelectCar");
		Assert.Contains("panels: MenuUI, SelectCarPanel\n", s);
		Assert.Contains("cars.car102: $0.99\n", s);
		Assert.Contains("cars.car501: $1.99\n", s);
		Assert.Contains("panels: MenuUI, Title\n", Do("click Back"));
	}

	[Fact]
	public void PlayStartsARun() {
		Boot();
		Do("click Play", "wait 2");
		var cop = Find("Cop(Clone)");
		var far = Vector3.Distance(cop.position, Car.position);
		Do("wait 1");
		// The chasing cop must close in by more than 1 unit in a second.
		Assert.True(Vector3.Distance(cop.position, Car.position) < far - 1);
		Do("axis Vertical 1", "wait 2");
		Assert.Equal(("GameState", GameManager.GameplayStates.Started), (State, GameRoot.Game.gameState));
		// Once the player steers, CarAI hands over, and threat and distance grow with time.
		Assert.True(G.threatLevel > 1.2f && G.distance > 30 && !Car.GetComponent<CarAI>().enabled);
	}

	[Fact]
	public void DrivingAndResetCar() {
		Boot();
		Do("click Play", "axis Vertical 1", "axis Horizontal 1", "wait 0.5");
		// Full throttle gives accelInput × maxSpeed = 1 × 20.
		Assert.Equal(20, Speed, 3);
		// With the default turnSpeed of 90, half a second of full steer turns 45 degrees, so
		// |forward.z| stays near 0.71.
		Assert.True(System.Math.Abs(Car.forward.z) > 0.5f);
		// Tip the car nose-up so that Reset has a tilt to level out.
		Car.rotation = Quaternion.LookRotation(new Vector3(1, 1, 0));
		Do("click Reset");
		// Reset must leave the car level, with forward flat on the ground.
		Assert.Equal(0, Car.forward.y, 3);
	}

	[Fact]
	public void ScoringObjectsAndBonusCoins() {
		Boot();
		int bonus = 0;
		G.onBonusCoinAdded += () => bonus++;
		Do("click Play", "hit Coin1", "hit Cop");
		// One coin and one cop make 2 money and fire the bonus-coin event once.
		Assert.Equal((2, 1), (G.money, bonus));
		Assert.Null(Find("Coin1"));
		// One cop hit lifts threat from 1 to about 1.1.
		Assert.InRange(G.threatLevel, 1.1f, 1.12f);
	}

	[Fact]
	public void BustedWithTimeBonus() {
		Boot();
		var changes = new List<int>();
		G.onMoneyChanged += (change, total) => changes.Add(change);
		// 10.2 seconds standing still are enough to be busted.
		Do("click Play", "wait 10.2");
		Assert.Equal(("EndState", GameManager.GameplayStates.Ended), (State, GameRoot.Game.gameState));
		// Busted, not wasted: the car still has hp, and the last money change is the time bonus of
		// 2.
		Assert.True(Car.GetComponent<DestroyableObject>().hp > 0);
		Assert.Equal(2, changes.Last());
	}

	[Fact]
	public void WastedByCrashes() {
		Boot();
		Do("click Play");
		var s = Do(Crash);
		// Two wall hits a second apart take all hp, which is wasted.
		Assert.Equal(("EndState", 0f), (State, Car.GetComponent<DestroyableObject>().hp));
		Assert.Contains("EndEffectText: GAME OVER", s);
	}

	[Fact]
	public void ReplayNewLevelEveryThirdTry() {
		Boot();
		var seen = new List<(int, int)>();
		for (int i = 0; i < 3; i++) {
			Do("click Play");
			Do(Crash);
			Assert.Contains("panels: MenuUI, Title\n", Do("click Replay", "wait 0.3"));
			// Out() clears the console each time, so each entry counts only that run's
			// interstitials.
			seen.Add((G.selectedLevel, Count(Out(), "Ads > interstitial shown")));
		}
		// The level changes and an interstitial shows only on every third replay.
		Assert.Equal(new[] { (2, 0), (2, 0), (3, 1) }, seen);
		Assert.Equal("Level3", Level);
		Do("click Play");
		Do(Crash);
		Do("click Level2", "wait 0.3");
		// Picking a level by hand also stores it as LastLevel.
		Assert.Equal((2, "Level2", "MenuState", 2), (G.selectedLevel, Level, State, PlayerPrefsExt.Get<int>(PlayerPrefsExt.PrefKeys.LastLevel, 0)));
		foreach (var end in new[] { "click Replay", "click Level3" }) {
			Do("click Play");
			Do(Crash);
			Do(end, "wait 0.3");
		}
		Assert.Equal((3, "Level3"), (G.selectedLevel, Level));
		GameRoot.Loader.LoadLevel(2, true, false, false);
		Do("wait 0.1");
		Assert.Equal("Level2", Level);
	}

	[Fact]
	public void PauseAndResume() {
		Boot();
		Do("click Play", "click Pause");
		var time = Time.time;
		Assert.Contains("PauseUI", Do("wait 1"));
		// timeScale 0 freezes Time.time for the whole wait.
		Assert.Equal((0f, time), (Time.timeScale, Time.time));
		Assert.DoesNotContain("PauseUI", Do("click Resume"));
		Assert.Equal(1, Time.timeScale);
	}

	[Fact]
	public void PackagePickup() {
		Boot();
		Do("click Play");
		G.Pickup(GotGotExtension.PickupGroupType.None, "p1");
		Assert.Contains("MessageText: Packages found: 1/3\n", Do("wait 0.1"));
		Assert.Equal(1, G.globalStats.packetsFound);
	}

	[Fact]
	public void Achievements() {
		Boot();
		Do("click Play", "hit Coin1", "hit Coin2");
		Assert.False(G.achievements[0].complete);
		Do("hit Coin3");
		Do(Crash);
		Do("click Replay", "wait 0.3");
		// Drop earlier console output so o holds only the achievements and leaderboard lines.
		Out();
		Do("click Achievements", "click Leaderboard");
		var o = Out();
		// Three coins complete achievements[0]; two did not.
		Assert.True(G.achievements[0].complete);
		Assert.Contains("achievement.coins: 100%", o);
		Assert.Contains("Leaderboard UI > Local player", o);
	}

	[Fact]
	public void PrizeMachine() {
		Boot();
		// Exactly the price, so a spin leaves 0.
		G.AddMoney(GameRoot.UI.prizeMachine.price);
		Assert.Contains("PrizePrice: 10\n", Do("click Prize"));
		var s = Do("click Spin");
		var car = GameRoot.Players.selectedPlayer;
		Assert.Equal((0, PlayerData.CarClass.Class2, true), (G.money, car.carClass, car.unlocked));
		Assert.Contains("WonCar: " + car.playerId + "\n", s);
	}

	[Fact]
	public void StoreButtons() {
		Boot();
		bool? restored = null;
		GameRoot.Store.onRestorePurchaseComplete += ok => restored = ok;
		var s = Do("click NoAds", "click Restore");
		Assert.Contains("MessageText: Purchases are not available\n", s);
		// A fresh boot has billing unsupported, so restore reports false and nothing is granted.
		Assert.Equal((false, 0, false), (restored, SoomlaAssets.NO_ADS.GetBalance(), GameRoot.Ads.disableAds));
	}

	[Fact]
	public void VideoRewardAndTestSuite() {
		Boot();
		var s = Do("click Video", "click Video", "click Video", "click Video", "click Video", "click TestAds");
		// Five videos are shown but only three pay 25 each: 75.
		Assert.Equal(75, G.money);
		Assert.Contains("VideoBonus: 25\n", s);
		var o = Out();
		Assert.Equal(5, Count(o, "Ads > video shown"));
		Assert.Contains("Ads > test suite shown", o);
	}

	[Fact]
	public void RateAndShareRewardOnce() {
		Boot();
		var s = Do("click Rate", "click Share");
		Assert.Contains("GiftAmount: +1\n", s);
		Do("click CloseGift", "click Share");
		var o = Out();
		Assert.Equal(1, G.money);
		// Share opens its link each time, but rate and share together pay 1 only once.
		Assert.Equal((1, 2), (Count(o, "Open URL > https://play.google.com"), Count(o, "Open URL > https://www.facebook.com")));
		Assert.False(PlayerPrefsExt.GetBool(PlayerPrefsExt.PrefKeys.RateReward, true));
	}

	[Fact]
	public void Settings() {
		Boot();
		var s = Do("click Settings", "click Music", "slide MusicVolume 0.3", "slide SfxVolume 0.5");
		float music, sfx;
		GameRoot.Sound.musicMixer.GetFloat("MasterVolume", out music);
		GameRoot.Sound.sfxMixer.GetFloat("MasterVolume", out sfx);
		Assert.Contains("SettingsUI", s);
		// Turning music off also clears the music clip.
		Assert.Equal((false, null), (GameRoot.Sound.isMusicEnabled, GameRoot.Sound.GetComponent<AudioSource>().clip));
		Assert.Equal(-54.88f, music, 3);
		// Slider 0.5 gives -40 dB on the sfx mixer.
		Assert.Equal(-40f, sfx, 3);
		Do("click Music");
		Assert.True(GameRoot.Sound.isMusicEnabled);
		Assert.DoesNotContain("SettingsUI", Do("click CloseSettings"));
	}

	[Fact]
	public void QualityAndShadows() {
		Boot();
		var flare = Camera.main.GetComponent<FlareLayer>();
		var sun = All<LoaderChunk>()[0].sun;
		var seen = new List<(string, bool, LightShadows)>();
		foreach (var line in new[] { "click Settings", "click Quality", "click Quality", "click Shadows" }) {
			var s = Do(line);
			seen.Add((s.Split('\n').First(l => l.Contains("QualityLabel")) + s.Split('\n').First(l => l.Contains("ShadowsLabel")), flare.enabled, sun.shadows));
		}
		// Quality cycles Medium, High, Low. The flare is off only on Low. Hard shadows come from
		// High or the Shadows toggle, even while the label still says OFF.
		Assert.Equal(new[] {
			("  QualityLabel: Medium  ShadowsLabel: Shadows: OFF", true, LightShadows.None),
			("  QualityLabel: High  ShadowsLabel: Shadows: OFF", true, LightShadows.Hard),
			("  QualityLabel: Low  ShadowsLabel: Shadows: OFF", false, LightShadows.None),
			("  QualityLabel: Low  ShadowsLabel: Shadows: ON", false, LightShadows.Hard) }, seen);
	}

	[Fact]
	public void RestartLoadsSceneZero() {
		Boot();
		G.AddMoney(3);
		var root = GameRoot.instance;
		var s = Do("click Settings", "click Restart", "wait 1");
		// Restart rebuilds GameRoot, but money is kept.
		Assert.NotSame(root, GameRoot.instance);
		Assert.Equal((3, "MenuState", "Level2"), (G.money, State, Level));
		Assert.Contains("panels: MenuUI, Title\n", s);
	}

	[Fact]
	public void MessageZoneEachVisit() {
		Boot();
		Assert.Contains("MessageText: Jump the bridge!\n", Do("click Play", "hit MessageZone"));
		var s = Do("axis Vertical 1", "wait 0.5", "axis Vertical 0", "hit MessageZone");
		// The zone message repeats after driving out and back in.
		Assert.Contains("MessageText: Jump the bridge! | Jump the bridge!\n", s);
	}

	[Fact]
	public void DebugHud() {
		Boot();
		Assert.Contains("DebugText: 50.00 FPS", Do("wait 0.5"));
		Assert.Null(Find("DebugGrid"));
	}

	[Fact]
	public void ColourSliders() {
		Boot();
		Do("click SelectCar");
		var sliders = All<ColorSliders>()[0];
		var picked = new Color();
		sliders.onSliderChanged = c => picked = c;
		Do("slide Hue 0.5", "slide Saturation 1", "slide Brightness 1");
		// Hue 0.5 at full saturation and brightness is cyan (0, 1, 1).
		Assert.Equal((Color.cyan, Color.cyan), (picked, sliders.tempResult.color));
	}

	[Fact]
	public void ClickThroughMessages() {
		Boot();
		// A shown message does not block the next click.
		var s = Do("click NoAds", "click Settings");
		Assert.Contains("MessageText: Purchases are not available", s);
		Assert.Contains("SettingsUI", s);
	}

	[Fact]
	public void Sounds() {
		Boot();
		var first = Out();
		Do("wait 90");
		var next = Out();
		Assert.Contains("Sound > play music-", next);
		// After 90 seconds the music has moved to another track.
		Assert.NotEqual(first.Trim(), next.Trim());
		Do("click Play", "hit Coin1", "axis Vertical 1", "hit Hydrant");
		var o = Out();
		Assert.Contains("Sound > play coin", o);
		Assert.Contains("Sound > play crash at", o);
		Do(Crash);
		Assert.Contains("Sound > play crash-metal", Out());
	}

	[Fact]
	public void OverlaysAndMessages() {
		Boot();
		var ui = GameRoot.UI;
		Do("click Settings");
		ui.ShowOverlay(ui.prizeMachine);
		ui.ShowMessageLimited("a");
		ui.ShowMessageLimited("b");
		ui.ShowMessage("c");
		ui.ShowMessage("d");
		// "b" is dropped while the limited "a" is still shown; ShowMessage always queues.
		Assert.Contains("MessageText: a | c | d\n", Scenes.Screen());
		ui.ShowMessage("e");
		ui.ShowGiftOverlay(5, "Bonus");
		var s = Do("wait 0.1");
		// A fourth message pushes out "a", so three stay shown. An overlay replaces the settings
		// panel.
		foreach (var part in new[] { "MessageText: c | d | e\n", "GiftAmount: +5\n", "GiftMessage: Bonus\n", "PrizeMachine" })
			Assert.Contains(part, s);
		Assert.DoesNotContain("SettingsUI", s);
	}

	[Fact]
	public void SetupCheckLocksControls() {
		Boot();
		Do("click Play", "axis Vertical 1", "wait 10.5");
		Assert.False(GameRoot.Game.controlsLocked);
		var s = Do("wait 0.6", "axis Vertical 0");
		// Controls lock between 10.5 and 11.1 seconds into the run. Later input is ignored, so
		// speed stays at 20.
		Assert.True(GameRoot.Game.controlsLocked);
		Assert.Contains("panels: \n", s);
		Assert.Equal(20, Speed, 3);
	}

	[Fact]
	public void HelicopterAndNavPointSpawner() {
		Boot();
		var nodes = AstarPath.active.graphs[1].nodes.Select(n => n.position).ToList();
		Do("wait 3");
		var walkers = All<ScoringObject>().Where(o => o.objectType == "pedestrians").ToList();
		Assert.InRange(walkers.Count, 2, 3);
		// Pedestrians appear only on nodes of graph 1.
		Assert.All(walkers, w => Assert.Contains(w.transform.position, nodes));
		Do("click Play", "wait 5.5");
		var cop = Find("Cop(Clone)");
		var to = Car.position - cop.position;
		to.y = 0;
		// The cop faces the car within about 26 degrees (cos 0.9) and moves at 5.
		Assert.True(Vector3.Dot(cop.forward, to.normalized) > 0.9f);
		Assert.InRange(cop.GetComponent<Rigidbody>().velocity.magnitude, 4.9f, 5.001f);
	}
}
