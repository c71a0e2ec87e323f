/*
 * Unity component that fronts the in-game store: InitGROW builds a MobileGrowManager, and every
 * store call after that is forwarded to it. Balance notifications from that instance and
 * good-equipped notifications from the store events are raised again as the parameterless
 * CurrencyEvent and GoodEquipped events for other game objects.
 */
using UnityEngine;
using System.Collections.Generic;
using Soomla.Levelup;
using Soomla.Store;

public class GrowManager : MonoBehaviour {

	public delegate void BalanceDelegate();

	public event BalanceDelegate CurrencyEvent;
	public event BalanceDelegate GoodEquipped;

	public LevelManager levelUpManager;
	public EquipableGoodsManager avatarManager;
    public GameServiceManager social;

	private SoomlaInstance _soomlaInstance;
	
//-----------------------
	public virtual void InitGROW () {
		// InitGROW must run before any other method here, because they all dereference this field
		// and throw while it is null.
		_soomlaInstance = new MobileGrowManager(levelUpManager);
		// Subscribed before the instance's own InitGROW, so notifications raised during that
		// initialization already reach this component.
		_soomlaInstance.CurrencyEvent += OnCurrencyBalanceChanged;
        StoreEvents.OnGoodEquipped += onGoodEquipped;
        _soomlaInstance.InitGROW ();
		avatarManager.Init ();
	}

	public SoomlaInstance Instance
	{
		get {return _soomlaInstance;}
	}

//-------------------------

	public virtual void AddCurrency(int amount) {
		_soomlaInstance.AddCurrency(amount);
	}

	public virtual int GetCurrencyBalance() {
		return _soomlaInstance.GetCurrencyBalance();
	}

//------------------------
	
	public virtual List<VirtualGood> GetGoodsByCategory(string category) {
		return _soomlaInstance.GetGoodsByCategory (category);
	}

	public void EquipGood(string id) {
		_soomlaInstance.EquipGood (id);
	}
	
	public virtual void SpendGood(string id) {
		_soomlaInstance.SpendGood (id);
	}	

	public void GiveGood(string id, int amount) {
		_soomlaInstance.GiveGood (id,amount);
	}
	
	public void BuyGood(string id) {
		_soomlaInstance.BuyGood (id);
	}	
	
	public int ItemBalance(string id) {
		return _soomlaInstance.GetItemBalance (id);
	}

	protected virtual void OnCurrencyBalanceChanged() {
		if (CurrencyEvent != null) {
			CurrencyEvent();
		}
	}	

	/// <summary>
	/// The equipped good is discarded, so listeners only learn that some good was equipped.
	/// </summary>
	public void onGoodEquipped(EquippableVG good) {
		if(GoodEquipped!=null) {
			GoodEquipped();
		}		
	}
}
