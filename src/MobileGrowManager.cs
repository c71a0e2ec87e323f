/*
 * Mobile store backend. InitGROW wires the store and profile event handlers, then initializes the
 * store with GrowAssets, the level system and the profile service. After that, the overrides map
 * coins, goods and categories onto StoreInventory and StoreInfo calls. Good balance changes flow
 * back through the base class's CurrencyEvent, and the first store initialization grants a
 * one-time starter pack.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Soomla;
using Soomla.Store;
using Soomla.Profile;
using Soomla.Levelup;
using DataTransfer;

public class MobileGrowManager : SoomlaInstance {
	
	private LevelManager _levelUpManager;
	
	public MobileGrowManager(LevelManager levelManager) {
		_levelUpManager = levelManager;	
	}
	
//-------------------		
	
	public override void InitGROW() {
		// Handlers are attached before SoomlaStore.Initialize below, so events fired by that
		// initialization, including the one that triggers the starter pack, are not missed.
		StoreEvents.OnGoodBalanceChanged += onGoodBalanceChanged;
		StoreEvents.OnCurrencyBalanceChanged += onCurrencyBalanceChanged;
		StoreEvents.OnItemPurchased += OnItemPurchased;            
        StoreEvents.OnMarketPurchaseCancelled += OnPurchaseFailed;
        StoreEvents.OnSoomlaStoreInitialized += new StoreEvents.Action(GiveStarterPack);
            

		ProfileEvents.OnLoginFinished += MobileGrowManager.onLoginFinished;
		// Logs each page of contacts and, while the provider reports more, requests the next page.
		ProfileEvents.OnGetContactsFinished += (Provider provider, SocialPageData<UserProfile> userProfiles, string payload) => {
			Debug.Log("OnGetContactsFinished");
			List<string> profileIds = userProfiles.PageData.ConvertAll((UserProfile profile) => profile.ProfileId);
			if (userProfiles.HasMore){
				SoomlaProfile.GetContacts(provider, false, string.Empty);	
			}else{

			}
		};
		
		SoomlaStore.Initialize(new GrowAssets());
		_levelUpManager.InitLevelUp();
		SoomlaProfile.Initialize();
	}

    public void GiveStarterPack()
    {
        // PlayerPrefs.GetInt returns 0 for a missing key. On the first run this grants 5 of each
        // of the three goods, then sets the flag to 1 so later initializations skip the grant.
        if (PlayerPrefs.GetInt(Prefs.FIRST_START_SOOMLA) != 1)
        {
            GiveGood(GrowAssets.TREASURE_HUNTER_GOOD.ID, 5);
            GiveGood(GrowAssets.TRAP_DESTRUCTION_GOOD.ID, 5);
            GiveGood(GrowAssets.UNBREAKABLE_FOCUS_GOOD.ID, 5);
            PlayerPrefs.SetInt(Prefs.FIRST_START_SOOMLA, 1);
        }
    }

    public void OnPurchaseFailed(PurchasableVirtualItem item)
    {
        // Let QUI know abpout this
        DataRouter.SendData(DataType.PurchaseFail, item.ID);
    }

    public void OnItemPurchased(PurchasableVirtualItem item, string id)
    {
        // Send back purchase id
        DataRouter.SendData(DataType.PurchaseSuccess, item.ID);
    }

    /// <summary>
    /// Any good balance change raises the base CurrencyEvent, which GrowManager raises again;
    /// currency balance changes below only log.
    /// </summary>
    public void onGoodBalanceChanged(VirtualGood good, int balance, int amountAdded) {
		SoomlaUtils.LogDebug ("TAG", good.ID + " now has a balance of " + balance);
		OnCurrencyBalanceChanged();
	}
	
	public void onCurrencyBalanceChanged(VirtualCurrency currency, int balance, int amountAdded) {
		SoomlaUtils.LogDebug ("TAG", currency.ID + " now has a balance of " + balance);		
	}

	public static void onLoginFinished(UserProfile userProfileJson, bool autoLogin, string payload)
	{
		SoomlaUtils.LogDebug ("TAG", "Logged in as: " + userProfileJson.toJSONObject().print(false));
	}

	public void onGrowInsightsInitialized ()
	{
		Debug.Log ("Grow insights has been initialized.");
	}
	
	public void onGrowSyncInitialized ()
	{
		Debug.Log ("GROW Sync has been initialized.");
	}
	
	public void onModelSyncFinished (IList<string> modules)
	{
		Debug.Log ("Model Sync has finished.");
		return;
	}
	
	public void onStateSyncFinished (IList<string> changedComponents, IList<string> failedComponents)
	{
		Debug.Log ("State Sync has finished.");
	}	

//--------------------	
	
	public override void AddCurrency(int amount) {
		StoreInventory.GiveItem (GrowAssets.COIN_CURRENCY.ID, amount);
	}

	public override int GetCurrencyBalance() {
		return StoreInventory.GetItemBalance (GrowAssets.COIN_CURRENCY.ID);
	}

	protected override void OnCurrencyBalanceChanged() {
		base.OnCurrencyBalanceChanged ();
	}

	//----------------
	public override List<VirtualGood> GetGoodsByCategory(string categoryName) {
		// Uses only the first category whose name matches and returns its goods in the category's
		// id order; an unknown name gives an empty list. Each id is compared with every entry of
		// StoreInfo.Goods, so a good listed twice there would be added twice.
		List<VirtualGood> categoryGoods = new List<VirtualGood> ();
		
		for (int i = 0; i < StoreInfo.Categories.Count; i++) {
			VirtualCategory cat		 = StoreInfo.Categories[i];
			
			if (cat.Name == categoryName) {
				for (int j = 0; j < cat.GoodItemIds.Count; j++) {
					string goodId = cat.GoodItemIds[j];
					
					for (int m = 0; m < StoreInfo.Goods.Count; m++){
						VirtualGood good = StoreInfo.Goods[m];
						
						if (goodId == good.ID){
							categoryGoods.Add (good);
						}
					}
				}
				break;
			}
		}
		return categoryGoods;
	}

	public override VirtualItem GetItemById(string id) {
		if (IsGoodExist (id)) {
			return StoreInfo.GetItemByItemId (id);
		} else {
			return null;
		}
	}
	
	/// <summary>
	/// A good counts as existing only if some category lists its id. For goods in no category this
	/// returns false, which makes GetItemById return null for them.
	/// </summary>
	public override bool IsGoodExist(string checkedId) {
		
		List<VirtualCategory> categories = StoreInfo.Categories;		

		for (int i = 0; i < categories.Count; i++) {
			VirtualCategory cat		 = categories[i];
			
			for (int j = 0; j < cat.GoodItemIds.Count; j++) {
				string goodId = cat.GoodItemIds[j];
				
				if (goodId == checkedId){
					return true;
				}
			}
		}		
		return false; 
	}


	public override void ResetTemporaryEquipGood() {
		_temporaryEquippedVG = null;
	}
	
	public override void SetTemporaryEquipGood(string id) {

		// With a zero balance the call leaves the previously stored item unchanged.
		if (StoreInventory.GetItemBalance (id) > 0) {
			_temporaryEquippedVG = StoreInfo.GetItemByItemId(id);
		}
	}
	
	public override VirtualItem GetTemporaryEquippedGood() {
		return _temporaryEquippedVG;
	}
	
	/// <summary>
	/// Removes exactly one unit per call.
	/// </summary>
	public override void SpendGood(string id) {
		StoreInventory.TakeItem (id,1);
	}
	
	public override int GetItemBalance(string id) {
		return StoreInventory.GetItemBalance(id);
	}	

	
	public override void GiveGood(string id, int amount) {
		StoreInventory.GiveItem (id, amount);
	}

	public override void EquipGood(string id) {
		// A good the player does not own is first granted one unit, so equipping it never needs a
		// prior purchase.
		if (StoreInventory.GetItemBalance(id) == 0) {
			StoreInventory.GiveItem (id, 1);
		}
		StoreInventory.EquipVirtualGood(id);
	}
	
	public override void BuyGood(string id) {
		StoreInventory.BuyItem (id);
	}			
}
