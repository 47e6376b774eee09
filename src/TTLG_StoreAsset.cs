using System;
using System.Collections.Generic;
using UnityEngine;

using Soomla;
using Soomla.Store;

/// <summary>
/// This class defines our game's economy, which includes virtual goods, virtual
/// currencies, currency packs, and virtual categories.
///
/// An instance of this class is passed to the SOOMLA SDK, and the SDK uses this to know
/// your game's economy model.
/// </summary>
public class TTLG_StoreAsset : IStoreAssets {

	/// <summary>
	/// see parent.
	/// </summary>
	public int GetVersion() {
		// SOOMLA compares this version with its stored economy, so it should be raised whenever
		// items, prices or IDs here change.
		return 0;
	}

	/// <summary>
	/// see parent.
	/// </summary>
	public VirtualCurrency[] GetCurrencies() {
		return new VirtualCurrency[]{D_CURRENCY, COIN_CURRENCY};
	}

	/// <summary>
	/// see parent.
	/// </summary>
	public VirtualGood[] GetGoods() {
		// A good missing from this array is unknown to the store and cannot be bought.
		return new VirtualGood[]{NO_ADS_LTVG, SLOWING_GOOD, TURN_GOOD, REFLECTION_GOOD, ROCKET_REFLECTION, ROCKET_RADIUS, ROCKET_SNIPER};
	}

	/// <summary>
	/// see parent.
	/// </summary>
	public VirtualCurrencyPack[] GetCurrencyPacks() {
		// Only diamonds are sold for real money; coins have no pack and are never granted by
		// anything in this file.
		return new VirtualCurrencyPack[]{
			FIFTY_D_PACK, 
			HUNDRED_D_PACK
		};
	}

	/// <summary>
	/// see parent.
	/// </summary>
	public VirtualCategory[] GetCategories() {
		// The general category lists no item IDs, so it groups none of the goods.
		return new VirtualCategory[]{GENERAL_CATEGORY};
	}

    /** Virtual Currencies **/

	public static VirtualCurrency COIN_CURRENCY = new VirtualCurrency(
	    "Coin", 											// Name
		"Coin currency", 									// Description
		"coin_currency_ID"									// Item ID
	);
	/// <summary>
	/// Every pack and good below refers to this currency by the literal "diamond_currency_ID", so
	/// renaming this ID without updating those strings breaks their purchases.
	/// </summary>
	public static VirtualCurrency D_CURRENCY = new VirtualCurrency(
	    "Diamond", 											// Name
		"Diamond currency", 									// Description
		"diamond_currency_ID"									// Item ID
	);

	/** Virtual Currency Packs **/

	public static VirtualCurrencyPack FIFTY_D_PACK = new VirtualCurrencyPack(
		"50 Diamonds",										// Name
		"50 diamond currency units",							// Description
		"diamonds_50_ID",									// Item ID
		50,													// Currency amount
   	    "diamond_currency_ID",						// Currency ID
		new PurchaseWithMarket("diamond_50_prod_id", 0.49)
	);
	/// <summary>
	/// The 100-diamond pack costs 0.99 against 0.49 for 50, so it is barely cheaper per diamond.
	/// </summary>
	public static VirtualCurrencyPack HUNDRED_D_PACK = new VirtualCurrencyPack(
		"100 Diamonds",										// Name
		"100 diamond currency units",							// Description
		"diamonds_100_ID",									// Item ID
		100,													// Currency amount
   	    "diamond_currency_ID",						// Currency ID
		new PurchaseWithMarket("diamond_100_prod_id", 0.99)
	);

	/** Virtual Goods **/

	public static VirtualGood SLOWING_GOOD = new SingleUseVG(
	    "Slowing", 							// Name
		"Slowing down time.", 					// Description
		"slowing_ID",							// Item ID
        new PurchaseWithVirtualItem("diamond_currency_ID", 2)   // Purchase Type
	);
	
	public static VirtualGood TURN_GOOD = new SingleUseVG(
	    "Turn", 							// Name
		"Turn rocket in the reverse direction.", 	// Description
		"turn_ID",							// Item ID
        new PurchaseWithVirtualItem("diamond_currency_ID", 2)   // Purchase Type
	);

	/// <summary>
	/// A reflection costs 4 diamonds, twice a slowing or turn, so a 50-diamond pack buys 12 of
	/// them.
	/// </summary>
	public static VirtualGood REFLECTION_GOOD = new SingleUseVG(
	    "Reflection", 							// Name
		"Reflection from the boundaries of level.", 	// Description
		"reflection_ID",							// Item ID
        new PurchaseWithVirtualItem("diamond_currency_ID", 4)   // Purchase Type
	);
	
	/// <summary>
	/// Lifetime goods are owned once and stay owned, so these rocket upgrades cannot be bought
	/// again.
	/// </summary>
	public static VirtualGood ROCKET_REFLECTION = new LifetimeVG(
	    "Rocket Reflection", 							// Name
		"Rocket Reflection", 	// Description
		"rocket_reflection_ID",							// Item ID
        new PurchaseWithVirtualItem("diamond_currency_ID", 80)   // Purchase Type
	);

	public static VirtualGood ROCKET_RADIUS = new LifetimeVG(
	    "Rocket Radius", 							// Name
		"Rocket Radius", 	// Description
		"rocket_radius_ID",							// Item ID
        new PurchaseWithVirtualItem("diamond_currency_ID", 100)   // Purchase Type
	);
	
	public static VirtualGood ROCKET_SNIPER = new LifetimeVG(
	    "Rocket Sniper", 							// Name
		"Rocket Sniper", 	// Description
		"rocket_sniper_ID",							// Item ID
        new PurchaseWithVirtualItem("diamond_currency_ID", 200)   // Purchase Type
	);

    /// <summary>
    /// This is the only good bought with real money, so its product ID must match the one
    /// registered in the store.
    /// </summary>
    public static VirtualGood NO_ADS_LTVG = new LifetimeVG(
	    "No Ads", 														// Name
		"No More Ads!", 																// Description
		"no_ads_ID",																// Item ID
        new PurchaseWithMarket("taptoletgo_noad", 0.99) 	// Purchase Type
	);

	/** Virtual Categories **/
	public static VirtualCategory GENERAL_CATEGORY = new VirtualCategory(
		"General", new List<string>(new string[] { }) 
	);
}
