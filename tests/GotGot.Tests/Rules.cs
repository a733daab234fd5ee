/*
 * tests one game rule or error path at a time, most of them from a fresh Boot on new prefs, driven
 * by typed commands through Do or by direct calls on G. Checks read values, the screen text Do
 * returns, or the console that Out drains. Some tests call Boot(true) to start again on the same
 * prefs and check what was saved. The static log and prefs shared through Play are why the
 * assembly turns off parallel test runs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Soomla.Store;
using UnityEngine;
using Xunit;

// the rules, branches and error paths that the jobs rest on
public class Rules : Play {
	[Fact]
	public void ActivateObjectBonusPeriodsAndThreatCap() {
		Boot();
		// each call makes a new scoring object of the given type, activates it n times and returns
		// money afterwards, so each array entry below is the money after that step
		Func<string, int, int> hit = (type, n) => {
			var o = new GameObject(type).AddComponent<ScoringObject>();
			o.objectType = type;
			for (int i = 0; i < n; i++)
				G.ActivateObject(o);
			return G.money;
		};
		// before Play is clicked, a cop hit must leave money plus threat at zero
		Assert.Equal(0, hit("cops", 1) + G.threatLevel);
		Do("click Play");
		var money = new[] { hit("traffic", 2), hit("traffic", 1), hit("pedestrians", 4), hit("pedestrians", 1), hit("props", 2), hit("lamps", 1), hit("trafficLights", 1), hit("props", 1), hit("cops", 1) };
		// worked from the steps: money rises on the third traffic hit, the fifth pedestrian, the
		// third props hit and the single cop
		Assert.Equal(new[] { 0, 1, 1, 2, 2, 2, 2, 3, 4 }, money);
		Assert.InRange(G.threatLevel, 1.1f, 1.11f);
		hit("cops", 60);
		// sixty more cops push threat to the cap of 6
		Assert.Equal(6, G.threatLevel);
	}

	[Fact]
	public void ScoringObjectCountsOnce() {
		Boot();
		Do("click Play");
		// one traffic car hit three times counts once, which stays below the third-hit period seen
		// above, so money stays 0
		for (int i = 0; i < 3; i++)
			Do("hit TrafficCar", "hit SpawnPoint1");
		Assert.Equal(0, G.money);
	}

	[Fact]
	public void CopCapBustedProgressAndDespawn() {
		Boot();
		Do("click Play", "wait 9.2", "hit Cop", "wait 0.3");
		// a squared distance of at most 9 means a cop spawned within 3 units of the car
		Assert.True(All<LoaderChunk>()[0].copSpawner.NearestMobDistanceSq(Car.position) <= 9);
		Assert.Equal((3, 0f, "GameState"), (All<HelicopterAI>().Length, G.bustedProgress, State));
		// driving away for 1.5 s keeps the run going with no busted progress
		Do("axis Vertical 1", "wait 1.5");
		Assert.Equal(("GameState", 0f), (State, G.bustedProgress));
		Do(Crash);
		// after a crash the replay must clear every helicopter from the last run
		Do("click Replay", "wait 0.3");
		Assert.Empty(All<HelicopterAI>());
	}

	[Fact]
	public void MoneyAndTooFewCoins() {
		Boot();
		G.AddMoney(5);
		var s = Do("click Prize", "click Spin");
		Assert.Contains("MessageText: Not enough coins\n", s);
		Assert.Contains("PrizeMachine", s);
		// with 5 coins, 6 fails and 5 succeeds, leaving both the game money and the store coin
		// balance at 0
		Assert.False(G.TryToBuy(6));
		Assert.True(G.TryToBuy(5));
		Assert.Equal((0, 0, 5, 5), (G.money, SoomlaAssets.COINS.GetBalance(), G.globalStats.cashEarned, G.globalStats.cashSpent));
		Assert.Equal(2, Count(Out(), "Sound > play coin"));
	}

	[Fact]
	public void SelectNewLevelWithOneLevelKeepsIt() {
		Boot();
		G.levels = new[] { G.levels[0] };
		for (int i = 0; i < 3; i++)
			G.SelectNewLevel();
		Assert.Equal(2, G.selectedLevel);
	}

	[Fact]
	public void ProcessAchievementSkipsNothingAndClamps() {
		Boot();
		var a = G.achievements[1];
		var seen = new List<int>();
		// progress ends at 0 for -1, 2 for 2 and 5 for 9, so it is held between 0 and 5
		foreach (var steps in new[] { -1, 2, 9 }) {
			G.ProcessAchievement(a, steps);
			seen.Add(a.progress);
		}
		Do("click Achievements");
		Assert.Equal(new[] { 0, 2, 5 }, seen);
		Assert.Contains("achievement.cops: 100%", Out());
	}

	[Fact]
	public void SyncAchievementFromThePlatform() {
		Boot();
		G.ProcessAchievement(G.achievements[1], 4);
		// the action runs after Engine.Reset and before Scenes.Start, so these reports exist when
		// the game starts on the saved prefs, and the unknown id must not throw
		Boot(true, () => {
			Social.ReportProgress("achievement.cops", 40, ok => { });
			Social.ReportProgress("achievement.coins", 100, ok => { });
			Social.ReportProgress("unknown", 50, ok => { });
		});
		Assert.Equal((3, 2), (G.achievements[0].progress, G.achievements[1].progress));
	}

	[Fact]
	public void PickupMessagesAndSavedProgress() {
		Boot();
		Do("click Play");
		for (int i = 0; i < 3; i++)
			G.Pickup(GotGotExtension.PickupGroupType.None, "p" + i);
		// the three pickup messages appear joined by " | " on one line
		Assert.Contains("MessageText: Packages found: 1/3 | Packages found: 2/3 | All packages found!\n", Do("wait 0.1"));
		Do(Crash);
		Boot(true);
		// after a crash and a restart on the same prefs, the group still validates and the count
		// of 3 is kept
		Assert.True(G.ValidatePickup(GotGotExtension.PickupGroupType.None));
		Assert.Equal(3, G.globalStats.packetsFound);
	}

	[Fact]
	public void GivePrizeLockedFirstThenOwned() {
		Boot();
		for (int i = 0; i < 7; i++)
			G.GivePrize(PlayerData.CarClass.Class2);
		var owned = GameRoot.Players.selectedPlayer;
		var cars = GameRoot.Players.players.Where(p => p.carClass == PlayerData.CarClass.Class2).ToList();
		Assert.Equal(6, cars.Count);
		Assert.All(cars, p => Assert.Equal(1, StoreInventory.GetItemBalance(p.playerId)));
		Assert.Equal(new[] { owned }, GameRoot.Players.players.Where(p => StoreInventory.IsVirtualGoodEquipped(p.playerId)));
		Assert.Contains("WonCar: " + owned.playerId + "\n", Do("wait 0.1"));
	}

	[Fact]
	public void StorePriceLabelsAndUnpaidBilling() {
		Boot();
		var store = GameRoot.Store;
		// the no-ads id and an unknown id both fall back to the "Buy" label
		Assert.Equal(new[] { "$0.99", "$1.99", "Buy", "Buy" }, new[] { "cars.car102", "cars.car505", "no_ads_ID", "nothing" }.Select(store.GetItemPriceLabel));
		var errors = new List<PurchasableVirtualItem>();
		store.onGoodPurchaseError += errors.Add;
		// Boot sets this event to null before start, so the call only works if the store
		// subscribed during start
		StoreEvents.OnBillingSupported();
		store.Purchase(SoomlaAssets.CAR_102);
		var s = Do("click NoAds");
		// the car purchase reports its item; the NoAds click reports null
		Assert.Equal(new PurchasableVirtualItem[] { SoomlaAssets.CAR_102, null }, errors);
		Assert.Equal(0, SoomlaAssets.CAR_102.GetBalance() + SoomlaAssets.NO_ADS.GetBalance());
		Assert.DoesNotContain("Purchases are not available", s);
	}

	[Fact]
	public void NoAdsBoughtHidesButtonAndRunEndAds() {
		Boot();
		G.AddMoney(10000000, false);
		StoreEvents.OnBillingSupported();
		Do("click NoAds");
		// three end-of-run ad calls must print no interstitial once ads are bought
		for (int i = 0; i < 3; i++)
			GameRoot.Ads.ShowMissionEndAds();
		Assert.True(GameRoot.Ads.disableAds && Find("NoAds") == null);
		Boot(true);
		Assert.True(GameRoot.Ads.disableAds && Find("NoAds") == null);
		Assert.DoesNotContain("interstitial", Out());
	}

	[Fact]
	public void FormatTime() {
		var formats = new[] { UIManager.TimeFormat.SecMs, UIManager.TimeFormat.MinSec, UIManager.TimeFormat.MinSecMs, UIManager.TimeFormat.HourMinSec, UIManager.TimeFormat.HourMinSecMs, UIManager.TimeFormat.HourMinText };
		// 3725.25 s is 1 h, 2 min, 5 s and 25 hundredths, and each format picks its parts from
		// that
		Assert.Equal(new[] { "05 : 25", "02 : 05", "02 : 05 : 25", "1 : 02 : 05", "1 : 02 : 05 : 25", "1 {Menu.Hour} 2 {Menu.Min}" }, formats.Select(f => UIManager.FormatTime(3725.25f, f)));
		// for 1:05, HourMinText expects 2 minutes, so that format does not truncate; with no
		// format given, the result has the MinSecMs shape
		Assert.Equal(("65", "2 {Menu.Min}", "01 : 05 : 25"), (UIManager.FormatTime(65.25f, UIManager.TimeFormat.Sec), UIManager.FormatTime(65.25f, UIManager.TimeFormat.HourMinText), UIManager.FormatTime(65.25f)));
	}

	[Fact]
	public void ColorsRoundTrip() {
		// pure red and a grey with zero saturation are among the colours that must come back
		// within 1e-5
		foreach (var c in new[] { new Color(1, 0, 0), new Color(0.8f, 0.9f, 0.1f), new Color(0.2f, 0.6f, 0.4f), new Color(0.1f, 0.5f, 0.9f), new Color(0.3f, 0.1f, 0.9f), new Color(0.8f, 0.1f, 0.5f), new Color(0.5f, 0.5f, 0.5f) }) {
			float h, s, v;
			Colors.RGBToHSV(c, out h, out s, out v);
			var back = Colors.HSVToRGB(h, s, v);
			Assert.Equal(new[] { c.r, c.g, c.b }, new[] { back.r, back.g, back.b }, (a, b) => Math.Abs(a - b) < 1e-5);
		}
	}

	[Fact]
	public void CarAIBrakesForAnObstacle() {
		Boot();
		var wall = Find("Wall");
		// a wall 5 units ahead must stop the car within 0.1 s; once the wall is moved away, speed
		// must return to 8 to three decimals
		wall.position = Car.position + Car.forward * 5;
		Do("wait 0.1");
		var stopped = Speed;
		wall.position = new Vector3(0, -100, 0);
		Do("wait 0.1");
		Assert.Equal(0, stopped);
		Assert.Equal(8, Speed, 3);
	}

	[Fact]
	public void ListenerFollowsTheCarInARun() {
		Boot();
		Do("click Play", "axis Vertical 1", "wait 1.5");
		// the audio listener sits one unit above the car
		Assert.Equal(Car.position + Vector3.up, GameRoot.Sound.audioFollower.transform.position);
	}

	[Fact]
	public void FallIntoThePitIsWasted() {
		Boot();
		Do("click Play", "hit Pit", "wait 0.5");
		Assert.Equal(("EndState", GameManager.GameplayStates.Ended), (State, GameRoot.Game.gameState));
	}

	[Fact]
	public void MenuPreloadsPedestrians() {
		Boot();
		// the menu already holds three pedestrians before any run
		Assert.Equal(3, All<ScoringObject>().Count(o => o.objectType == "pedestrians"));
	}

	[Fact]
	public void HintShowsInTheStateUI() {
		Boot();
		GameRoot.UI.ShowHint("Jump!", "Tip");
		var s = Do("wait 0.1");
		Assert.Contains("HintTitle: Tip\n", s);
		Assert.Contains("HintText: Jump!\n", s);
		// the hint box must be parented under the Menu state UI and be gone after CloseHint
		Assert.Same(GameRoot.States.Menu.stateUI.transform, All<HintBox>().Single().transform.parent);
		GameRoot.UI.CloseHint();
		Assert.Empty(All<HintBox>());
	}
}
