/*
 * Abstract store backend that GrowManager talks to, with a mobile subclass and a web subclass.
 * Subclasses implement the balance and goods operations and call OnCurrencyBalanceChanged to raise
 * CurrencyEvent. The temporary-equip members keep an item and an id, which are set and reset
 * independently of each other.
 */
using UnityEngine;
using System.Collections.Generic;
using Soomla.Store;

public abstract class SoomlaInstance
{
	public delegate void BalanceDelegate();
	
	public event BalanceDelegate CurrencyEvent;
	
	protected string 	 _temporaryEquippedVGID = "Empty_id";
	protected VirtualItem _temporaryEquippedVG = null;
	
	public abstract void 	InitGROW ();
	public abstract void 	AddCurrency(int amount);
	public abstract int 	GetCurrencyBalance();	
	public abstract List<VirtualGood> GetGoodsByCategory(string categoryName);
	public abstract void 	SpendGood(string id);	
	public abstract int 	GetItemBalance(string id);	
	public abstract void 	GiveGood(string id, int amount);		
	public abstract void 	EquipGood(string id);
	public abstract void 	BuyGood(string id);							

	/// <summary>
	/// The base versions of SetTemporaryEquipGood and ResetTemporaryEquipGood do nothing, so
	/// _temporaryEquippedVG stays null unless a subclass overrides them.
	/// </summary>
	public virtual void SetTemporaryEquipGood(string id) {}
	public virtual void SetTemporaryEquipGoodID(string id) {_temporaryEquippedVGID = id;}
	public virtual VirtualItem GetTemporaryEquippedGood() {return _temporaryEquippedVG;}
	public virtual string GetTemporaryEquippedGoodID() {return _temporaryEquippedVGID;}
	public virtual void ResetTemporaryEquipGood() {}
	public virtual void ResetTemporaryEquipGoodID() {_temporaryEquippedVGID = "null";}			
	public virtual bool IsGoodExist(string checkedId) {return false;}
	public virtual VirtualItem GetItemById(string id) {return null;}			

	protected virtual void OnCurrencyBalanceChanged() {
		if (CurrencyEvent != null) {
			CurrencyEvent();
		}
	}
}
