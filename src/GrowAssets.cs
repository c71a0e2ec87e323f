/*
 * Defines the Soomla store catalogue: one coin currency, a market-bought ten-coin pack, three
 * avatars, their default skins, single-use power-ups, equippable perks, and categories that group
 * goods by ID. The interface methods at the end hand these static objects to the store as arrays.
 * Static fields initialize in textual order, so every field that reads COIN_CURRENCY.ID or an
 * avatar ID must stay below that field.
 */
using Soomla.Store;
using System.Collections.Generic;

/// <summary>
/// Implements Soomla's IStoreAssets, the interface the store reads its currencies, goods, packs and
/// categories from.
/// </summary>
public class GrowAssets : IStoreAssets
{
	// currency
	public static VirtualCurrency COIN_CURRENCY = new VirtualCurrency (
		"Coin currency",
		"Collect coins to buy items", 
		"currency_coin");

	// currency package
	public static VirtualCurrencyPack TEN_COIN_PACK = new VirtualCurrencyPack(
		"10 Coins",
		"This is a 10-coin pack",
		"coins_10",
		10,
		COIN_CURRENCY.ID,
		new PurchaseWithMarket("[YOUR_COIN_PACK_MARKET_PRODUCT_ID]", 0.99)
	);

	// AVATARs

	public static VirtualGood ARTHUR_AVATAR_GOOD = new EquippableVG (
		EquippableVG.EquippingModel.CATEGORY,
		"Arthur",
		"Avatar",
		"vg_02",
		new PurchaseWithVirtualItem (COIN_CURRENCY.ID, 0)
	);

	/// <summary>
	/// Unlike Arthur's free avatar, this one costs 100 coins; with the CATEGORY equipping model,
	/// equipping one good unequips the others in its category.
	/// </summary>
	public static VirtualGood HAYA_AVATAR_GOOD = new EquippableVG (
		EquippableVG.EquippingModel.CATEGORY,
		"Haya",
		"Avatar",
		"vg_03",
		new PurchaseWithVirtualItem (COIN_CURRENCY.ID, 100)
	);

	/// <summary>
	/// Priced the same as Haya's avatar: 100 coins.
	/// </summary>
	public static VirtualGood WYATT_AVATAR_GOOD = new EquippableVG (
		EquippableVG.EquippingModel.CATEGORY,
		"Wyatt",
		"Avatar",
		"vg_04",
		new PurchaseWithVirtualItem (COIN_CURRENCY.ID, 100)
	);


	// SKINS
	public static VirtualGood ARTHUR_SKIN_DEFAULT_GOOD = new EquippableVG (
		EquippableVG.EquippingModel.CATEGORY,
		"Skin",
		"Skin",
		ARTHUR_AVATAR_GOOD.ID + Prefs.SKINS_GOOD_PREFIX +"00",
		new PurchaseWithVirtualItem (COIN_CURRENCY.ID, 0)
	);

	/// <summary>
	/// The ID is the avatar ID plus Prefs.SKINS_GOOD_PREFIX plus "00", e.g. "vg_03" becomes
	/// "vg_03_sk_00", so a skin can be traced back to its avatar.
	/// </summary>
	public static VirtualGood HAYA_SKIN_DEFAULT_GOOD = new EquippableVG (
		EquippableVG.EquippingModel.CATEGORY,
		"Skin",
		"Skin",
		HAYA_AVATAR_GOOD.ID + Prefs.SKINS_GOOD_PREFIX +"00",
		new PurchaseWithVirtualItem (COIN_CURRENCY.ID, 0)
	);

	/// <summary>
	/// Free default skin for Wyatt, built the same way: "vg_04_sk_00".
	/// </summary>
	public static VirtualGood WYATT_SKIN_DEFAULT_GOOD = new EquippableVG (
		EquippableVG.EquippingModel.CATEGORY,
		"Skin",
		"Skin",
		WYATT_AVATAR_GOOD.ID + Prefs.SKINS_GOOD_PREFIX +"00",
		new PurchaseWithVirtualItem (COIN_CURRENCY.ID, 0)
	);


	// power ups

	// ARTHUR
	// Treasure hunter,
	public static VirtualGood TREASURE_HUNTER_GOOD = new SingleUseVG (
		"Greed is good",
		"Players get a greatly increased area of coin collection.",
		"vg_pw_01",
		new PurchaseWithVirtualItem (COIN_CURRENCY.ID, 100)
	);

	// unbreakable focus
	public static VirtualGood UNBREAKABLE_FOCUS_GOOD = new SingleUseVG (
		"Unbreakable focus",
		"Player has 3 charges. Each charge slows traps upon use. Once all 3 charges are used power up goes on cooldown.",
		"vg_pw_03",
		new PurchaseWithVirtualItem (COIN_CURRENCY.ID, 100)
	);

	// trap destruction,
	public static VirtualGood TRAP_DESTRUCTION_GOOD = new SingleUseVG (
		"Ballistic force",
		"Players destroy traps that are in front of them. Has a max radius.",
		"vg_pw_05",
		new PurchaseWithVirtualItem (COIN_CURRENCY.ID, 100)
	);

	// slow mo
	public static VirtualGood SLOW_MOTION_GOOD = new SingleUseVG (
		"Slow motion",
		"Slow down all!",
		"vg_pw_04",
		new PurchaseWithVirtualItem (COIN_CURRENCY.ID, 100)
	);


	// Perk - Soul of steel = Haya signature
	// Every 7 seconds Haya destroys the trap closest to her. If no trap is near by at 7 seconds, she stores a charge till she comes across a trap
	// and destroys it. The timer restarts again.
	public static VirtualGood SOUL_OF_STEEL_GOOD = new EquippableVG (
		EquippableVG.EquippingModel.CATEGORY,
		"Soul of Steel",
		"Every 7 seconds Haya destroys the trap closest to her. If no trap is near by at 7 seconds, she stores a charge till she comes across a trap and destroys it. The timer restarts again.",
		"vg_pw_09",
		new PurchaseWithVirtualItem (COIN_CURRENCY.ID, 100)
	);

	// perk - dog vision - Has orbs show what basic radius is
	public static VirtualGood DOG_VISION_GOOD = new EquippableVG (
		EquippableVG.EquippingModel.CATEGORY,
		"Agile senses",
		"Show orb attach radius!",
		"vg_pw_06",
		new PurchaseWithVirtualItem (COIN_CURRENCY.ID, 100)
	);

	// perk - card minigame
	public static VirtualGood CARD_MINIGAME_GOOD = new EquippableVG (
		EquippableVG.EquippingModel.CATEGORY,
		"Hustler",
		"Mini game at the end of a level - player picks one of 3 cards. 2 dud. 1 is prize. If player picks prize card they get an additional 10 coins.",
		"vg_pw_07",
		new PurchaseWithVirtualItem (COIN_CURRENCY.ID, 100)
	);

	// perk - charm - coin will attract.
	public static VirtualGood CHARM_GOOD = new EquippableVG (
		EquippableVG.EquippingModel.CATEGORY,
		"Charm",
		"Has an increased area of coin collection.",
		"vg_pw_08",
		new PurchaseWithVirtualItem (COIN_CURRENCY.ID, 100)
	);

	// perk - Stubborn explorer -> Perk "Wyatt can take once more" 	PerkMonitor
	public static VirtualGood STUBBORN_EXPLORER_GOOD = new EquippableVG (
		EquippableVG.EquippingModel.CATEGORY,
		"Stubborn explorer",
		"Can take one additional hit from traps.",
		"vg_pw_10",
		new PurchaseWithVirtualItem (COIN_CURRENCY.ID, 100)
	);

	// perk - Experienced explorer -> Perk "Arthur's End Level coin Bonus"	PerkMonitor
	public static VirtualGood EXPERIENCED_EXPLORER_GOOD = new EquippableVG (
		EquippableVG.EquippingModel.CATEGORY,
		"Experienced explorer",
		" Arthur gets awarded 5 bonus coins at the end of a level. Bonus cannot exceed maximum coin count on level. (E.g. if level has 15 coins in total and the player collects 14 coins, they are only awarded 1 bonus coin.",
		"vg_pw_11",
		new PurchaseWithVirtualItem (COIN_CURRENCY.ID, 100)
	);


	// categories

	// avatars
	public static VirtualCategory AVATAR_CATEGORY = new VirtualCategory (
		"Avatars",
		new List<string> (new string[] {
			ARTHUR_AVATAR_GOOD.ID,
			HAYA_AVATAR_GOOD.ID,
			WYATT_AVATAR_GOOD.ID

		})
	);		

	// all powerups
	public static VirtualCategory POWERUP_CATEGORY = new VirtualCategory (
		"Powerups",
		new List<string> (new string[] {
			TREASURE_HUNTER_GOOD.ID,
			UNBREAKABLE_FOCUS_GOOD.ID,
			TRAP_DESTRUCTION_GOOD.ID
		})
	);	

	// All perks
	public static VirtualCategory TRAIT_CATEGORY = new VirtualCategory (
		"Traits",
		new List<string> (new string[] {
			DOG_VISION_GOOD.ID,
			SOUL_OF_STEEL_GOOD.ID,
			CARD_MINIGAME_GOOD.ID,
			CHARM_GOOD.ID,
			STUBBORN_EXPLORER_GOOD.ID,
			EXPERIENCED_EXPLORER_GOOD.ID
		})
	);

	// ACODRDING TO THE CHARACTER BY CATEGORY
	// ArthurORTraits
	public static VirtualCategory ARTHUR_TRAIT_CATEGORY = new VirtualCategory (
		Prefs.TRAITS_CATEGORY_PREFIX + ARTHUR_AVATAR_GOOD.ID,
		new List<string> (new string[] {
			STUBBORN_EXPLORER_GOOD.ID,
			EXPERIENCED_EXPLORER_GOOD.ID
		})
	);	

	// HayaORTraits
	public static VirtualCategory HAYA_TRAIT_CATEGORY = new VirtualCategory (
		Prefs.TRAITS_CATEGORY_PREFIX + HAYA_AVATAR_GOOD.ID,
		new List<string> (new string[] {
			DOG_VISION_GOOD.ID,
			SOUL_OF_STEEL_GOOD.ID
		})
	);	

	// WyattORTraits
	public static VirtualCategory WYATT_TRAIT_CATEGORY = new VirtualCategory (
		Prefs.TRAITS_CATEGORY_PREFIX + WYATT_AVATAR_GOOD.ID,
		new List<string> (new string[] {
			CARD_MINIGAME_GOOD.ID,
			CHARM_GOOD.ID
		})
	);

	// skins dar each character
	public static VirtualCategory ARTHUR_SKINS_CATEGORY = new VirtualCategory (
		Prefs.SKINS_CATEGORY_PREFIX +  ARTHUR_AVATAR_GOOD.ID,
		new List<string> (new string[] {
			ARTHUR_SKIN_DEFAULT_GOOD.ID
		})
	);		

	/// <summary>
	/// The category name is Prefs.SKINS_CATEGORY_PREFIX plus the avatar ID, e.g. "Skins_vg_03", so
	/// a character's skins are found from its avatar ID.
	/// </summary>
	public static VirtualCategory HAYA_SKINS_CATEGORY = new VirtualCategory (
		Prefs.SKINS_CATEGORY_PREFIX + HAYA_AVATAR_GOOD.ID,
		new List<string> (new string[] {
			HAYA_SKIN_DEFAULT_GOOD.ID
		})
	);	

	/// <summary>
	/// Wyatt's skin category, "Skins_vg_04", holds only his default skin.
	/// </summary>
	public static VirtualCategory WYATT_SKINS_CATEGORY = new VirtualCategory (
		Prefs.SKINS_CATEGORY_PREFIX + WYATT_AVATAR_GOOD.ID,
		new List<string> (new string[] {
			WYATT_SKIN_DEFAULT_GOOD.ID
		})
	);	

	// **************** MAIN ASSETS INTEGRATION ***********************



	public int GetVersion()
	{
		// Fixed version number reported along with these asset definitions.
		return 21;
	}

	/// <summary>
	/// The coin is the only currency; every price in this file is in it, except the pack's
	/// real-money market price.
	/// </summary>
	public VirtualCurrency[] GetCurrencies()
	{
		return new VirtualCurrency[]{COIN_CURRENCY};
	}

	public VirtualGood[] GetGoods()
	{
		// The store gets its 16 goods from this array: 3 avatars, 4 power-ups, 6 perks and 3
		// skins. Categories refer to goods only by their ID strings.
		return new VirtualGood[]{ARTHUR_AVATAR_GOOD, HAYA_AVATAR_GOOD, WYATT_AVATAR_GOOD,
			TREASURE_HUNTER_GOOD, UNBREAKABLE_FOCUS_GOOD, SLOW_MOTION_GOOD, TRAP_DESTRUCTION_GOOD, // powerups
			DOG_VISION_GOOD, CARD_MINIGAME_GOOD, SOUL_OF_STEEL_GOOD, CHARM_GOOD, EXPERIENCED_EXPLORER_GOOD, STUBBORN_EXPLORER_GOOD, //perks
			ARTHUR_SKIN_DEFAULT_GOOD, HAYA_SKIN_DEFAULT_GOOD, WYATT_SKIN_DEFAULT_GOOD // skins
		};
	}

	/// <summary>
	/// The ten-coin pack is the only pack; it adds 10 units of the coin currency.
	/// </summary>
	public VirtualCurrencyPack[] GetCurrencyPacks()
	{
		return new VirtualCurrencyPack[]{TEN_COIN_PACK};
	}

	public VirtualCategory[] GetCategories()
	{
		// Nine categories: the three general ones, then a skins and a traits category per
		// character. Trait category names follow the same pattern as skins, e.g. "Traits_vg_02"
		// for Arthur.
		return new VirtualCategory[] 
		{AVATAR_CATEGORY, POWERUP_CATEGORY, TRAIT_CATEGORY, 
			ARTHUR_SKINS_CATEGORY, ARTHUR_TRAIT_CATEGORY, 
			HAYA_SKINS_CATEGORY, HAYA_TRAIT_CATEGORY,
			WYATT_SKINS_CATEGORY, WYATT_TRAIT_CATEGORY
		};
	}
}
