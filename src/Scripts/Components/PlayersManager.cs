using UnityEngine;
using System;
using Soomla.Store;

public class PlayersManager : MonoBehaviour {

	public delegate void PlayerLevelDelegate();
	// declared for SoundManager: nothing in the game has player levels to raise it
	public event PlayerLevelDelegate onPlayerLevelChanged;

	public PlayerData[] players;

	public PlayerData selectedPlayer { get; private set; }

	// the car equipped in the store
	public void LoadLastPlayer() {
		foreach (PlayerData player in players)
			player.currentStats.Load(player.playerId);

		selectedPlayer = Array.Find(players, delegate(PlayerData match) {
			return StoreInventory.IsVirtualGoodEquipped(match.playerId);
		});
	}

	public void SetPlayer(Player player) {
		GameRoot.Player = player;
	}

	public void UnlockCar(string playerId) {
		StoreInventory.GiveItem(playerId, 1);
	}

	public void EquipCar(string playerId) {
		StoreInventory.EquipVirtualGood(playerId);
		selectedPlayer = Array.Find(players, delegate(PlayerData match) {
			return match.playerId == playerId;
		});
	}
}
