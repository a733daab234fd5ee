using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Soomla.Store;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// drives the game as a player: a start on its own prefs file, typed commands, the screen and the console
public class Play {
	static StringWriter log;
	static string prefs;
	/// <summary>
	/// The second wall hit comes a second after the first; WastedByCrashes shows the two drain all
	/// hp.
	/// </summary>
	protected static readonly string[] Crash = { "axis Vertical 1", "hit Wall", "wait 1", "hit Wall" };
	protected static GotGotExtension G { get { return GameRoot.Game.Gameplay; } }

	// a first start, or with again the next start on the same prefs (saved as Unity does on quit)
	protected static void Boot(bool again = false, Action before = null) {
		if (again)
			PlayerPrefs.Save();
		else {
			// Delete the previous test's prefs so each first start begins empty.
			if (prefs != null)
				File.Delete(prefs);
			// Only a fresh, unused path is needed, so the file GetTempFileName creates is deleted
			// at once.
			File.Delete(prefs = PlayerPrefs.path = Path.GetTempFileName());
		}
		// These static events outlive a boot. Cleared, so handlers from earlier starts don't fire
		// again.
		StoreEvents.OnBillingSupported = StoreEvents.OnBillingNotSupported = null;
		StoreEvents.OnItemPurchased = null;
		StoreEvents.OnUnexpectedStoreError = null;
		StoreEvents.OnMarketPurchaseCancelled = null;
		StoreEvents.OnRestoreTransactionsFinished = null;
		// A new writer each start, so Out() never sees an earlier test.
		Console.SetOut(log = new StringWriter());
		Engine.Reset();
		if (before != null)
			before();
		Scenes.Start();
	}

	protected static string Do(params string[] lines) {
		foreach (var line in lines)
			Scenes.Do(line);
		return Scenes.Screen();
	}

	// the console since the last call
	protected static string Out() {
		var text = log.ToString();
		log.GetStringBuilder().Clear();
		return text;
	}

	protected static int Count(string text, string part) {
		return Regex.Matches(text, Regex.Escape(part)).Count;
	}

	protected static T[] All<T>() where T : Object {
		return Object.FindObjectsOfType<T>();
	}

	protected static Transform Find(string name) {
		return All<Transform>().FirstOrDefault(t => t.name == name);
	}

	protected static string State { get { return GameRoot.States.activeState.name; } }
	/// <summary>
	/// Fails unless exactly one level is loaded.
	/// </summary>
	protected static string Level { get { return All<LoaderChunk>().Single().name; } }
	protected static Transform Car { get { return GameRoot.Player.transform; } }
	protected static float Speed { get { return Car.GetComponent<VehicleParent>().velMag; } }
}
