// Plain stand-in for the Soomla store SDK: the catalogue types, the store and a market that cancels every purchase unless Market.paying is set.
using System;
using UnityEngine;

namespace Soomla.Store {
	public interface IStoreAssets {
		int GetVersion();
		VirtualCurrency[] GetCurrencies();
		VirtualCurrencyPack[] GetCurrencyPacks();
		VirtualGood[] GetGoods();
		VirtualCategory[] GetCategories();
	}

	public class VirtualItem {
		public string name, description, itemId;
		public VirtualItem(string name, string description, string itemId) {
			this.name = name; this.description = description; this.itemId = itemId;
		}
	}

	public class VirtualCurrency : VirtualItem {
		public VirtualCurrency(string name, string description, string itemId) : base(name, description, itemId) { }
	}

	public abstract class PurchaseType { }

	public class PurchaseWithMarket : PurchaseType {
		public string productId;
		public double price;
		public PurchaseWithMarket(string productId, double price) { this.productId = productId; this.price = price; }
	}

	public class PurchasableVirtualItem : VirtualItem {
		public PurchaseType purchaseType;
		public PurchasableVirtualItem(string name, string description, string itemId, PurchaseType purchaseType) : base(name, description, itemId) {
			this.purchaseType = purchaseType;
		}
	}

	public class VirtualCurrencyPack : PurchasableVirtualItem {
		public int currencyAmount;
		public string currencyItemId;
		public VirtualCurrencyPack(string name, string description, string itemId, int currencyAmount, string currencyItemId, PurchaseType purchaseType)
			: base(name, description, itemId, purchaseType) {
			this.currencyAmount = currencyAmount; this.currencyItemId = currencyItemId;
		}
	}

	public class VirtualGood : PurchasableVirtualItem {
		public VirtualGood(string name, string description, string itemId, PurchaseType purchaseType) : base(name, description, itemId, purchaseType) { }
	}

	public class VirtualCategory {
		public string name;
		public string[] goodItemIds;
	}

	public static class StoreEvents {
		public static event Action<PurchasableVirtualItem> OnMarketPurchase;
		public static event Action<PurchasableVirtualItem> OnMarketPurchaseCancelled;
		internal static void Purchased(PurchasableVirtualItem item) { if (OnMarketPurchase != null) OnMarketPurchase(item); }
		internal static void Cancelled(PurchasableVirtualItem item) { if (OnMarketPurchaseCancelled != null) OnMarketPurchaseCancelled(item); }
	}

	public static class SoomlaStore {
		internal static IStoreAssets assets;
		public static bool Initialize(IStoreAssets storeAssets) { assets = storeAssets; return true; }
	}

	public static class StoreInventory {
		public static void BuyItem(string itemId) {
			PurchasableVirtualItem item = null;
			if (SoomlaStore.assets != null)
				item = Array.Find(SoomlaStore.assets.GetCurrencyPacks(), p => p.itemId == itemId);
			if (item == null && SoomlaStore.assets != null)
				item = Array.Find(SoomlaStore.assets.GetGoods(), g => g.itemId == itemId);
			// An unknown item id is logged and ignored here, where Soomla's StoreInventory.BuyItem
			// throws VirtualItemNotFoundException instead.
			if (item == null) { Debug.Log("Store: no item " + itemId); return; }
			Market.Buy(item);
		}
	}

	// No billing here: the market cancels every purchase; a test may set paying to have it pay.
	public static class Market {
		public static bool paying;
		internal static void Buy(PurchasableVirtualItem item) {
			if (paying) {
				Debug.Log("Market: " + item.itemId + " paid");
				StoreEvents.Purchased(item);
			} else {
				Debug.Log("Market: " + item.itemId + " cancelled (no billing)");
				StoreEvents.Cancelled(item);
			}
		}
	}
}
