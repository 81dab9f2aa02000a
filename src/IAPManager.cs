using UnityEngine;
using Soomla.Store;

public class IAPManager : MonoBehaviour {

	private static IAPManager _instance;

	public static IAPManager instance {
		get {
			if (_instance == null) {
				_instance = GameObject.FindObjectOfType<IAPManager>();
				DontDestroyOnLoad(_instance.gameObject);
			}
			return _instance;
		}
	}

	void Awake () {
		if (_instance == null) {
			_instance = this;
			DontDestroyOnLoad(gameObject);
		} else if (this != _instance) {
			Destroy(gameObject);
		}
	}

	void Start () {
		// The handler is static, so a second subscription (a later manager, a new run) is never doubled.
		StoreEvents.OnMarketPurchase -= onMarketPurchase;
		StoreEvents.OnMarketPurchase += onMarketPurchase;
#if UNITY_IOS
		SoomlaStore.Initialize(new IAPItemsIOS());
#else
		SoomlaStore.Initialize(new IAPItems());
#endif
	}

	public void Buy (string itemId) {
		StoreInventory.BuyItem(itemId);
	}

	// Coins bought go through the coin shop, where the purchase was made; it also refreshes its label.
	static void onMarketPurchase (PurchasableVirtualItem item) {
		VirtualCurrencyPack pack = item as VirtualCurrencyPack;
		if (pack != null) {
			FindObjectOfType<UIPurchaseCoinController>().purchaseCoinHandler(pack.currencyAmount);
		}
	}
}
