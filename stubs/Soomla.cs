// Stand-in for the Soomla store (outside code, not available here): local economy for real, billing answers unpaid.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Soomla {
	public static class CoreSettings {
		public static string SoomlaSecret = "";
	}
}

namespace Soomla.Store {
	public interface IStoreAssets {
		int GetVersion();
		VirtualCurrency[] GetCurrencies();
		VirtualGood[] GetGoods();
		VirtualCurrencyPack[] GetCurrencyPacks();
		VirtualCategory[] GetCategories();
	}

	public abstract class VirtualItem {
		public string Name;
		public string Description;
		public string ItemId;

		protected VirtualItem(string name, string description, string itemId) {
			Name = name;
			Description = description;
			ItemId = itemId;
		}

		// The balance lives in PlayerPrefs only, so it persists and resets with them.
		public int GetBalance() {
			return PlayerPrefs.GetInt("soomla.balance." + ItemId, 0);
		}

		public int Give(int amount) {
			return ResetBalance(GetBalance() + amount);
		}

		public int Take(int amount) {
			return ResetBalance(Math.Max(0, GetBalance() - amount));
		}

		public int ResetBalance(int balance) {
			PlayerPrefs.SetInt("soomla.balance." + ItemId, balance);
			return balance;
		}

		public void Save(bool saveParents = true) {
			PlayerPrefs.Save();
		}
	}

	public class VirtualCurrency : VirtualItem {
		public VirtualCurrency(string name, string description, string itemId) : base(name, description, itemId) {
		}
	}

	public abstract class PurchasableVirtualItem : VirtualItem {
		public PurchaseType PurchaseType;

		protected PurchasableVirtualItem(string name, string description, string itemId, PurchaseType purchaseType) : base(name, description, itemId) {
			PurchaseType = purchaseType;
			purchaseType.AssociatedItem = this;
		}

		public void Buy(string payload) {
			PurchaseType.Buy(payload);
		}
	}

	public class VirtualGood : PurchasableVirtualItem {
		public VirtualGood(string name, string description, string itemId, PurchaseType purchaseType) : base(name, description, itemId, purchaseType) {
		}
	}

	public class LifetimeVG : VirtualGood {
		public LifetimeVG(string name, string description, string itemId, PurchaseType purchaseType) : base(name, description, itemId, purchaseType) {
		}
	}

	public class EquippableVG : LifetimeVG {
		public enum EquippingModel { LOCAL, CATEGORY, GLOBAL }

		private EquippingModel equippingModel;

		public EquippableVG(EquippingModel equippingModel, string name, string description, string itemId, PurchaseType purchaseType) : base(name, description, itemId, purchaseType) {
			this.equippingModel = equippingModel;
		}

		public bool IsEquipped() {
			return PlayerPrefs.GetInt("soomla.equipped." + ItemId, 0) == 1;
		}

		/// <summary>
		/// Equips even at zero balance, where Soomla throws NotEnoughGoodsException. The GLOBAL
		/// model unequips nothing else here, where Soomla unequips every other equippable good.
		/// </summary>
		public void Equip() {
			VirtualCategory category = StoreInfo.GetCategory(ItemId);
			if (equippingModel == EquippingModel.CATEGORY && category != null) {
				foreach (string id in category.GoodItemIds) {
					EquippableVG other = StoreInfo.GetItemByItemId(id) as EquippableVG;
					if (other != null && other != this)
						other.Unequip();
				}
			}
			PlayerPrefs.SetInt("soomla.equipped." + ItemId, 1);
		}

		public void Unequip() {
			PlayerPrefs.SetInt("soomla.equipped." + ItemId, 0);
		}
	}

	public class VirtualCurrencyPack : PurchasableVirtualItem {
		public VirtualCurrencyPack(string name, string description, string itemId, PurchaseType purchaseType) : base(name, description, itemId, purchaseType) {
		}
	}

	public class VirtualCategory {
		public string Name;
		public List<string> GoodItemIds;

		public VirtualCategory(string name, List<string> goodItemIds) {
			Name = name;
			GoodItemIds = goodItemIds;
		}
	}

	public abstract class PurchaseType {
		public PurchasableVirtualItem AssociatedItem;

		public abstract void Buy(string payload);
	}

	public class PurchaseWithVirtualItem : PurchaseType {
		private string targetItemId;
		private int amount;

		public PurchaseWithVirtualItem(string targetItemId, int amount) {
			this.targetItemId = targetItemId;
			this.amount = amount;
		}

		/// <summary>
		/// A short balance raises OnUnexpectedStoreError here, where Soomla's Buy throws
		/// InsufficientFundsException instead.
		/// </summary>
		public override void Buy(string payload) {
			VirtualItem target = StoreInfo.GetItemByItemId(targetItemId);
			if (target.GetBalance() >= amount) {
				target.Take(amount);
				AssociatedItem.Give(1);
				if (StoreEvents.OnItemPurchased != null)
					StoreEvents.OnItemPurchased(AssociatedItem, payload);
			} else if (StoreEvents.OnUnexpectedStoreError != null) {
				StoreEvents.OnUnexpectedStoreError(0); // not enough of the target item
			}
		}
	}

	public class MarketItem {
		public string ProductId;
		public double Price;
		public string MarketPriceAndCurrency = ""; // no market is reachable to give a price
	}

	public class PurchaseWithMarket : PurchaseType {
		public MarketItem MarketItem;

		public PurchaseWithMarket(string productId, double price) {
			MarketItem = new MarketItem { ProductId = productId, Price = price };
		}

		// Billing is not available here: every market purchase answers unpaid.
		public override void Buy(string payload) {
			Debug.Log("Soomla > billing not available, " + MarketItem.ProductId + " unpaid");
			if (StoreEvents.OnMarketPurchaseCancelled != null)
				StoreEvents.OnMarketPurchaseCancelled(AssociatedItem);
		}
	}

	public static class StoreEvents {
		public static Action OnBillingSupported;
		public static Action OnBillingNotSupported;
		public static Action<PurchasableVirtualItem, string> OnItemPurchased;
		public static Action<int> OnUnexpectedStoreError;
		public static Action<PurchasableVirtualItem> OnMarketPurchaseCancelled;
		public static Action<bool> OnRestoreTransactionsFinished;
	}

	public static class SoomlaStore {
		public static void Initialize(IStoreAssets assets) {
			StoreInfo.items.Clear();
			foreach (VirtualItem item in assets.GetCurrencies())
				StoreInfo.items[item.ItemId] = item;
			foreach (VirtualItem item in assets.GetGoods())
				StoreInfo.items[item.ItemId] = item;
			foreach (VirtualItem item in assets.GetCurrencyPacks())
				StoreInfo.items[item.ItemId] = item;
			StoreInfo.categories = new List<VirtualCategory>(assets.GetCategories());
			if (StoreEvents.OnBillingNotSupported != null)
				StoreEvents.OnBillingNotSupported();
		}

		/// <summary>
		/// Soomla asks the billing service to restore purchases; this stub finishes at once and
		/// reports false.
		/// </summary>
		public static void RestoreTransactions() {
			Debug.Log("Soomla > billing not available, nothing restored");
			if (StoreEvents.OnRestoreTransactionsFinished != null)
				StoreEvents.OnRestoreTransactionsFinished(false);
		}
	}

	public static class StoreInfo {
		internal static Dictionary<string, VirtualItem> items = new Dictionary<string, VirtualItem>();
		internal static List<VirtualCategory> categories = new List<VirtualCategory>();

		/// <summary>
		/// An unknown id gives null in this stub, where Soomla throws VirtualItemNotFoundException,
		/// so the StoreInventory calls below fail with a null reference instead.
		/// </summary>
		public static VirtualItem GetItemByItemId(string itemId) {
			VirtualItem item;
			items.TryGetValue(itemId, out item);
			return item;
		}

		internal static VirtualCategory GetCategory(string goodItemId) {
			return categories.Find(c => c.GoodItemIds.Contains(goodItemId));
		}

		public static void Save() {
			PlayerPrefs.Save();
		}
	}

	public static class StoreInventory {
		public static void GiveItem(string itemId, int amount) {
			StoreInfo.GetItemByItemId(itemId).Give(amount);
		}

		public static void EquipVirtualGood(string itemId) {
			((EquippableVG)StoreInfo.GetItemByItemId(itemId)).Equip();
		}

		public static int GetItemBalance(string itemId) {
			return StoreInfo.GetItemByItemId(itemId).GetBalance();
		}

		public static bool IsVirtualGoodEquipped(string itemId) {
			return ((EquippableVG)StoreInfo.GetItemByItemId(itemId)).IsEquipped();
		}
	}
}
