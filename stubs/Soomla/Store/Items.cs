// Replacement for Soomla Store: the economy's item types, purchase types and the assets interface.
using System.Collections.Generic;

namespace Soomla.Store {
	public interface IStoreAssets {
		int GetVersion();
		VirtualCurrency[] GetCurrencies();
		VirtualGood[] GetGoods();
		VirtualCurrencyPack[] GetCurrencyPacks();
		VirtualCategory[] GetCategories();
	}

	/// <summary>
	/// This stub's items only hold names and an id; Soomla items also give, take and reset their
	/// own balances, which this stub does in StoreInventory.
	/// </summary>
	public abstract class VirtualItem {
		public string Name { get; private set; }
		public string Description { get; private set; }
		public string ItemId { get; private set; }

		protected VirtualItem(string name, string description, string itemId) {
			Name = name;
			Description = description;
			ItemId = itemId;
		}
	}

	public class VirtualCurrency : VirtualItem {
		public VirtualCurrency(string name, string description, string itemId) : base(name, description, itemId) {
		}
	}

	public abstract class PurchasableVirtualItem : VirtualItem {
		public PurchaseType PurchaseType { get; private set; }

		protected PurchasableVirtualItem(string name, string description, string itemId, PurchaseType purchaseType) : base(name, description, itemId) {
			PurchaseType = purchaseType;
		}
	}

	public class VirtualCurrencyPack : PurchasableVirtualItem {
		public int CurrencyAmount { get; private set; }
		public string CurrencyItemId { get; private set; }

		public VirtualCurrencyPack(string name, string description, string itemId, int currencyAmount, string currencyItemId, PurchaseType purchaseType) : base(name, description, itemId, purchaseType) {
			CurrencyAmount = currencyAmount;
			CurrencyItemId = currencyItemId;
		}
	}

	public abstract class VirtualGood : PurchasableVirtualItem {
		protected VirtualGood(string name, string description, string itemId, PurchaseType purchaseType) : base(name, description, itemId, purchaseType) {
		}
	}

	public class SingleUseVG : VirtualGood {
		public SingleUseVG(string name, string description, string itemId, PurchaseType purchaseType) : base(name, description, itemId, purchaseType) {
		}
	}

	// Owned once: its balance is 0 or 1.
	public class LifetimeVG : VirtualGood {
		public LifetimeVG(string name, string description, string itemId, PurchaseType purchaseType) : base(name, description, itemId, purchaseType) {
		}
	}

	public class VirtualCategory {
		public string Name { get; private set; }
		public List<string> GoodItemIds { get; private set; }

		public VirtualCategory(string name, List<string> goodItemIds) {
			Name = name;
			GoodItemIds = goodItemIds;
		}
	}

	/// <summary>
	/// This stub leaves it empty; a Soomla purchase type carries the buy logic, which this stub
	/// keeps in StoreInventory.BuyItem.
	/// </summary>
	public abstract class PurchaseType {
	}

	public class PurchaseWithMarket : PurchaseType {
		public string ProductId { get; private set; }
		public double Price { get; private set; }

		public PurchaseWithMarket(string productId, double price) {
			ProductId = productId;
			Price = price;
		}
	}

	public class PurchaseWithVirtualItem : PurchaseType {
		public string TargetItemId { get; private set; }
		public int Amount { get; private set; }

		public PurchaseWithVirtualItem(string targetItemId, int amount) {
			TargetItemId = targetItemId;
			Amount = amount;
		}
	}
}
