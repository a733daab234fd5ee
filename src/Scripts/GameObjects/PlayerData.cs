using UnityEngine;
using System;
using Soomla.Store;

[Serializable]
public class PlayerData {

	// one a hundred of car ids: cars.car1xx are Class1
	public enum CarClass {
		Class1 = 1,
		Class2,
		Class3,
		Class4,
		Class5
	}

	[Serializable]
	public class Stats {
		public float distanceTravelled;
		public int cashEarned;
		public int cashSpent;
		public int packetsFound;

		public void Load(string prefix) {
			distanceTravelled = PlayerPrefs.GetFloat(prefix + ".distanceTravelled", 0);
			cashEarned = PlayerPrefs.GetInt(prefix + ".cashEarned", 0);
			cashSpent = PlayerPrefs.GetInt(prefix + ".cashSpent", 0);
			packetsFound = PlayerPrefs.GetInt(prefix + ".packetsFound", 0);
		}

		public void Save(string prefix) {
			PlayerPrefs.SetFloat(prefix + ".distanceTravelled", distanceTravelled);
			PlayerPrefs.SetInt(prefix + ".cashEarned", cashEarned);
			PlayerPrefs.SetInt(prefix + ".cashSpent", cashSpent);
			PlayerPrefs.SetInt(prefix + ".packetsFound", packetsFound);
		}
	}

	// a car id of SoomlaAssets
	public string playerId;
	public Player playerPrefab;
	public Stats currentStats = new Stats();

	public CarClass carClass {
		get {
			return (CarClass)(int.Parse(playerId.Substring(SoomlaAssets.DEFAULT_CAR.Length - 3)) / 100);
		}
	}

	// owned in the store
	public bool unlocked {
		get {
			return StoreInventory.GetItemBalance(playerId) > 0;
		}
	}

	public void SaveData() {
		currentStats.Save(playerId);
	}
}
