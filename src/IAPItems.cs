using Soomla.Store;

/// <summary>
/// Store assets for Android. Each pack's market product id must match the product configured in the
/// store.
/// </summary>
public class IAPItems : IStoreAssets
{
	/// <summary>
	/// Every pack names this as its currency, so it must equal the id given to the VirtualCurrency
	/// below.
	/// </summary>
	public const string COIN_ID = "coin";
    /// <summary>
    /// Each id serves as both the pack's item id and its market product id.
    /// </summary>
    public const string COIN_100_STORE_ID  = "com.selretia.mylittleponyrace.100coins";
    public const string COIN_225_STORE_ID = "com.selretia.mylittleponyrace.225coins";
    public const string COIN_500_STORE_ID = "com.selretia.mylittleponyrace.500coins";
    public const string COIN_750_STORE_ID = "com.selretia.mylittleponyrace.750coins";
    public const string COIN_2500_STORE_ID = "com.selretia.mylittleponyrace.2500coins";

	/// <summary>
	/// Raise this whenever the asset lists change, so the store picks up the new definitions.
	/// </summary>
	public int GetVersion() {
		return 1;
	}

	public VirtualCurrency[] GetCurrencies() {
		return new VirtualCurrency[]{
			new VirtualCurrency(
				"Coin",
				"Description",
				COIN_ID
				)
		};
	}

	/// <summary>
	/// Larger packs give more coins per unit price. For example, 100 / 0.99 is about 101 coins,
	/// while 2500 / 9.99 is about 250 coins.
	/// </summary>
	public VirtualCurrencyPack[] GetCurrencyPacks() {
		return new VirtualCurrencyPack[]{
			new VirtualCurrencyPack(
				"100 Pony Coin",
				"Description",
				COIN_100_STORE_ID,                 // store id
				100,                           // number of currencies in the pack
				COIN_ID,                     // the currency associated with this pack
				new PurchaseWithMarket(COIN_100_STORE_ID, 0.99f)
				),
			new VirtualCurrencyPack(
				"225 Pony Coin",
				"Description",
				COIN_225_STORE_ID,                 // store id
				225,                           // number of currencies in the pack
				COIN_ID,                     // the currency associated with this pack
				new PurchaseWithMarket(COIN_225_STORE_ID, 1.99f)
				),
			new VirtualCurrencyPack(
				"500 Pony Coin",
				"Description",
				COIN_500_STORE_ID,                 // store id
				500,                           // number of currencies in the pack
				COIN_ID,                     // the currency associated with this pack
				new PurchaseWithMarket(COIN_500_STORE_ID, 2.99f)
				),
			new VirtualCurrencyPack(
				"750 Pony Coin",
				"Description",
				COIN_750_STORE_ID,                 // store id
				750,                           // number of currencies in the pack
				COIN_ID,                     // the currency associated with this pack
				new PurchaseWithMarket(COIN_750_STORE_ID, 3.99f)
				),
			new VirtualCurrencyPack(
				"2500 Pony Coin",
				"Description",
				COIN_2500_STORE_ID,                 // store id
				2500,                           // number of currencies in the pack
				COIN_ID,                     // the currency associated with this pack
				new PurchaseWithMarket(COIN_2500_STORE_ID, 9.99f)
				)
		};
	}

	/// <summary>
	/// These return empty arrays rather than null, so the store receives an empty list of goods and
	/// categories.
	/// </summary>
	public VirtualGood[] GetGoods() {
		return new VirtualGood[]{};
	}

	public VirtualCategory[] GetCategories() {
		return new VirtualCategory[]{};
	}
}

/// <summary>
/// Mirror of IAPItems for iOS, with the same ids, amounts and prices. Keep both classes in step
/// when a pack changes.
/// </summary>
public class IAPItemsIOS : IStoreAssets
{
	public const string COIN_ID = "coin";

    public const string COIN_100_STORE_ID  = "com.selretia.mylittleponyrace.100coins";
    public const string COIN_225_STORE_ID = "com.selretia.mylittleponyrace.225coins";
    public const string COIN_500_STORE_ID = "com.selretia.mylittleponyrace.500coins";
    public const string COIN_750_STORE_ID = "com.selretia.mylittleponyrace.750coins";
    public const string COIN_2500_STORE_ID = "com.selretia.mylittleponyrace.2500coins";

	public int GetVersion() {
		return 1;
	}

	public VirtualCurrency[] GetCurrencies() {
		return new VirtualCurrency[]{
			new VirtualCurrency(
				"Coin",
				"Description",
				COIN_ID
				)
		};
	}

	/// <summary>
	/// Must list the same packs as IAPItems.GetCurrencyPacks so both platforms sell identical
	/// bundles.
	/// </summary>
	public VirtualCurrencyPack[] GetCurrencyPacks() {
		return new VirtualCurrencyPack[]{
			new VirtualCurrencyPack(
				"100 Pony Coin",
				"Description",
				COIN_100_STORE_ID,                 // store id
				100,                           // number of currencies in the pack
				COIN_ID,                     // the currency associated with this pack
				new PurchaseWithMarket(COIN_100_STORE_ID, 0.99f)
				),
			new VirtualCurrencyPack(
				"225 Pony Coin",
				"Description",
				COIN_225_STORE_ID,                 // store id
				225,                           // number of currencies in the pack
				COIN_ID,                     // the currency associated with this pack
				new PurchaseWithMarket(COIN_225_STORE_ID, 1.99f)
				),
			new VirtualCurrencyPack(
				"500 Pony Coin",
				"Description",
				COIN_500_STORE_ID,                 // store id
				500,                           // number of currencies in the pack
				COIN_ID,                     // the currency associated with this pack
				new PurchaseWithMarket(COIN_500_STORE_ID, 2.99f)
				),
			new VirtualCurrencyPack(
				"750 Pony Coin",
				"Description",
				COIN_750_STORE_ID,                 // store id
				750,                           // number of currencies in the pack
				COIN_ID,                     // the currency associated with this pack
				new PurchaseWithMarket(COIN_750_STORE_ID, 3.99f)
				),
			new VirtualCurrencyPack(
				"2500 Pony Coin",
				"Description",
				COIN_2500_STORE_ID,                 // store id
				2500,                           // number of currencies in the pack
				COIN_ID,                     // the currency associated with this pack
				new PurchaseWithMarket(COIN_2500_STORE_ID, 9.99f)
				)
		};
	}

	public VirtualGood[] GetGoods() {
		return new VirtualGood[]{};
	}

	public VirtualCategory[] GetCategories() {
		return new VirtualCategory[]{};
	}
}
