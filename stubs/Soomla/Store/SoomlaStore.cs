// Replacement for Soomla Store: the item registry, balances in PlayerPrefs, purchases and the store events.
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

namespace Soomla.Store {
	public static class SoomlaStore {
		public static bool Initialized { get; private set; }

		private static Dictionary<string, VirtualItem> items = new Dictionary<string, VirtualItem>();

		// Registers the assets' items; a new Initialize replaces them.
		public static void Initialize(IStoreAssets storeAssets) {
			items = new Dictionary<string, VirtualItem>();
			foreach (VirtualCurrency c in storeAssets.GetCurrencies()) items[c.ItemId] = c;
			foreach (VirtualGood g in storeAssets.GetGoods()) items[g.ItemId] = g;
			foreach (VirtualCurrencyPack p in storeAssets.GetCurrencyPacks()) items[p.ItemId] = p;
			Initialized = true;
		}

		/// <summary>
		/// This stub only logs; Soomla starts the market's billing service in the background.
		/// </summary>
		public static void StartIabServiceInBg() {
			Debug.Log("[billing] service started");
		}

		public static void StopIabServiceInBg() {
			Debug.Log("[billing] service stopped");
		}

		/// <summary>
		/// This stub only logs; Soomla asks the market to restore earlier purchases.
		/// </summary>
		public static void RestoreTransactions() {
			Debug.Log("[billing] restore: nothing paid, nothing to restore");
		}

		internal static VirtualItem GetItem(string itemId) {
			if (!Initialized) throw new InvalidOperationException("The store is not initialized.");
			VirtualItem item;
			if (!items.TryGetValue(itemId, out item)) throw new VirtualItemNotFoundException(itemId);
			return item;
		}
	}

	public static class StoreInventory {
		public static int GetItemBalance(string itemId) {
			return Balance(SoomlaStore.GetItem(itemId));
		}

		public static void GiveItem(string itemId, int amount) {
			Change(SoomlaStore.GetItem(itemId), amount);
		}

		public static void TakeItem(string itemId, int amount) {
			Change(SoomlaStore.GetItem(itemId), -amount);
		}

		public static void BuyItem(string itemId) {
			PurchasableVirtualItem item = SoomlaStore.GetItem(itemId) as PurchasableVirtualItem;
			if (item == null) throw new VirtualItemNotFoundException(itemId);
			if (item is LifetimeVG && Balance(item) > 0) return;

			PurchaseWithVirtualItem withItem = item.PurchaseType as PurchaseWithVirtualItem;
			if (withItem != null) {
				VirtualItem payment = SoomlaStore.GetItem(withItem.TargetItemId);
				if (Balance(payment) < withItem.Amount) throw new InsufficientFundsException(withItem.TargetItemId);
				Change(payment, -withItem.Amount);
				Change(item, 1);
				StoreEvents.OnItemPurchased?.Invoke(item, "");
				return;
			}

			PurchaseWithMarket withMarket = (PurchaseWithMarket)item.PurchaseType;
			// This stub settles the market purchase at once through Billing; in Soomla it
			// completes later, when the market reports back.
			if (!Billing.Purchase(withMarket.ProductId, withMarket.Price)) return;
			Change(item, 1);
			StoreEvents.OnMarketPurchase?.Invoke(item, "", new Dictionary<string, string>());
			StoreEvents.OnItemPurchased?.Invoke(item, "");
		}

		private static int Balance(VirtualItem item) {
			string key = Key(item);
			if (!PlayerPrefs.HasKey(key)) return 0;
			return int.Parse(PlayerPrefs.GetString(key), CultureInfo.InvariantCulture);
		}

		// A pack changes its currency by its amount per pack. Balances never go below 0, and a
		// lifetime good's stays at 0 or 1. An event fires only when the balance changes.
		private static void Change(VirtualItem item, int amount) {
			VirtualCurrencyPack pack = item as VirtualCurrencyPack;
			if (pack != null) {
				Change(SoomlaStore.GetItem(pack.CurrencyItemId), amount * pack.CurrencyAmount);
				return;
			}
			int old = Balance(item);
			int balance = Math.Max(0, old + amount);
			if (item is LifetimeVG) balance = Math.Min(1, balance);
			if (balance == old) return;
			PlayerPrefs.SetString(Key(item), balance.ToString(CultureInfo.InvariantCulture));
			if (item is VirtualCurrency) {
				StoreEvents.OnCurrencyBalanceChanged?.Invoke((VirtualCurrency)item, balance, balance - old);
			} else {
				StoreEvents.OnGoodBalanceChanged?.Invoke((VirtualGood)item, balance, balance - old);
			}
		}

		private static string Key(VirtualItem item) {
			return "soomla.store." + item.ItemId + ".balance";
		}
	}

	public static class StoreEvents {
		public static Action<VirtualCurrency, int, int> OnCurrencyBalanceChanged;
		public static Action<VirtualGood, int, int> OnGoodBalanceChanged;
		public static Action<PurchasableVirtualItem, string> OnItemPurchased;
		public static Action<PurchasableVirtualItem, string, Dictionary<string, string>> OnMarketPurchase;
	}

	public class VirtualItemNotFoundException : Exception {
		public VirtualItemNotFoundException(string itemId) : base("No virtual item with id " + itemId) {
		}
	}

	public class InsufficientFundsException : Exception {
		public InsufficientFundsException(string itemId) : base("Not enough of " + itemId + " to pay") {
		}
	}
}
