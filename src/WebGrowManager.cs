/*
 * Store backend that initializes the level system but turns every store operation into a log
 * message. Balances read as 0, and this class never raises CurrencyEvent.
 */
using System.Collections.Generic;
using UnityEngine;
using Soomla.Store;
using Soomla.Levelup;
using Soomla;

public class WebGrowManager : SoomlaInstance
{

	private LevelManager _levelUpManager;

	private string message = " can't work with Soomla on this platform! ";
	
	public WebGrowManager(LevelManager levelManager) {
		_levelUpManager = levelManager;			
	}

	public override void InitGROW ()
	{
		// Only the level system is initialized; no store or profile setup happens here.
		_levelUpManager.InitLevelUp();
		Debug.Log (this + " >WebGrowManager >" +message);	
	}

	public override void AddCurrency(int amount)
	{
		Debug.Log (this + " >AddCurrency >" +message);	
	}

	public override int GetCurrencyBalance()
	{
		Debug.Log (this + " >GetCurrencyBalance >" +message);		
		return 0;
	}

	public override List<VirtualGood> GetGoodsByCategory (string categoryName)
	{		
		Debug.Log (this + " >GetCurrencyBalance >" +message);
		// Returns null rather than an empty list, so callers that iterate the result must check
		// for null.
		return null;
	}
	
	public override void SpendGood (string id)
	{
		Debug.Log (this + " >AddCurrency >" +message);
	}
	
	public override int GetItemBalance (string id)
	{
		Debug.Log (this + " >GetCurrencyBalance >" +message);
		return 0;
	}
	
	public override void GiveGood (string id, int amount)
	{
		Debug.Log (this + " >AddCurrency >" +message);
	}	
		
	public override void EquipGood(string id)
	{
		Debug.Log (this + " > EquipGood >" +message);
	}
	
	public override void BuyGood (string id)
	{
		Debug.Log (this + " > BuyGood >" +message);
	}	

}
