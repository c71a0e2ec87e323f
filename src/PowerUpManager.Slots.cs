/*
 * Runs a set of power-up slots. Init initializes every slot, gives each the balance of the
 * matching category good, hooks its PowerEndEvent, and starts answering power-up count requests
 * through DataRouter. Selecting a power in a slot subscribes the manager to that power's
 * listenEvents, and a true value on any of them fires UsePower for that slot. Slots holding the
 * same power type are ranked by priority: a slot is not fired while a higher one of that type is
 * active, firing disables lower ones, and when a power ends the next lower slot is fired. Init or
 * TutorialInit must run before selection, because TrySpendGood reads the goods list they fill.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using Soomla.Store;
public class PowerUpManager : MonoBehaviour 
{
    /// <summary>
    /// Every lookup by SlotType scans this list in order, and SlotUsesCount and
    /// OnPowerUpCountRequest answer from the first slot of that type.
    /// </summary>
    public List<PowerUpSlot> powerUpSlots;
    /// <summary>
    /// Filled from the store's power-up category by RealInit, or set to an empty list by
    /// TutorialInit; TrySpendGood only spends ids found here.
    /// </summary>
    private List<VirtualGood> _powerUpsGoods;

    protected bool _initialized = false;

    void Start () 
	{
		
    }
	
	// Update is called once per frame
	void Update () 
	{
        // for debug
        if(Input.GetKeyDown(KeyCode.A))
        {
           UsePower(SlotType.Main);
        }
        for (int i = 0; i < powerUpSlots.Count; i++)
        {
            PowerUpSlot slot = powerUpSlots[i];
            slot.UpdateSlot();
        }        

    }
    public virtual void Init()
    {
        // Slots are initialized before RealInit writes balances into them and hooks their end
        // event.
        InitializeSlots();
        RealInit();
        DataTransfer.DataRouter.SubscribeTo(DataTransfer.DataType.RequestPowerUpCount, OnPowerUpCountRequest);
    }

    private void InitializeSlots()
    {
        for (int i = 0; i < powerUpSlots.Count; i++)
        {
            PowerUpSlot slot = powerUpSlots[i];
            slot.Initialize();
        }
    }

    private void RealInit()
    {
       _powerUpsGoods = GameRoot.Grow.GetGoodsByCategory(GrowAssets.POWERUP_CATEGORY.Name);
        
        for (int i = 0; i < _powerUpsGoods.Count; i++)
        {
            VirtualGood good = _powerUpsGoods[i];

            //Balance for slots now set on connect goods
            for (int j = 0; j < powerUpSlots.Count; j++)
            {
                PowerUpSlot slot = powerUpSlots[j];

                // Every good is offered to every slot, and TrySetBalance takes or ignores it by
                // id; with three goods and two slots this makes six calls.
                slot.TrySetBalance(good.ID, good.GetBalance());
                // Removing before adding leaves one OnActionEnded handler per slot, even though
                // this runs once per good and Init may run again; with no goods at all, no slot
                // gets the handler.
                slot.PowerEndEvent -= OnActionEnded;
                slot.PowerEndEvent += OnActionEnded;
            }
        }
    }

    private void FakeInit()
    {
        SetUpPowerUpsBalance(99);
    }

    /// <summary>
    /// An empty goods list means TrySpendGood finds nothing, so tutorial selections never spend
    /// store goods; every slot then gets a balance of 1.
    /// </summary>
    public void TutorialInit()
    {
        _powerUpsGoods = new List<VirtualGood>();
        InitializeSlots();

        SetUpPowerUpsBalance(1);
    } 

    void SetUpPowerUpsBalance(int value)
    {
        for (int i = 0; i < powerUpSlots.Count; i++)
        {
            PowerUpSlot slot = powerUpSlots[i];
            
            for (int j = 0; j < slot.powerUps.Count; j++)
            {
                PowerUpInfo powerUp = slot.powerUps[j];

                // all powerups are in prefs now so each get additional charge
                PlayerPrefs.SetInt(powerUp.powerUpType.ToString(), 1);
            }
                        
            // The balance is set directly, without reading any good.
            slot.Balance = value;
            slot.PowerEndEvent -= OnActionEnded;
            slot.PowerEndEvent += OnActionEnded;
        }
    }

    public virtual void SelectPower(DataTransfer.DataType power, SlotType type)
    {
        SelectRealPower(power, type);
    }

    public virtual void SelectPower(string powerId, SlotType type)
    {
        SelectRealPower(powerId, type);
    }

    /// <summary>
    /// Only slots of the given type are tried, in list order, until one accepts the power; the loop
    /// stops there, so at most one slot per call gets the power.
    /// </summary>
    private void SelectRealPower(DataTransfer.DataType power, SlotType type)
    {
        for (int i = 0; i < powerUpSlots.Count; i++)
        {
            PowerUpSlot slot = powerUpSlots[i];
            if (slot.type == type)
            {
                if (slot.TrySelectPower(power))
                {
                    // Spends only when the power's id is a category good; when it is not, nothing
                    // is spent and the selection still stands.
                    TrySpendGood(slot.CurrentPower.id);
                    SubscribeToOuterEvents(slot.CurrentPower);
                    break;
                }
            }
        }
    }

    /// <summary>
    /// Unlike the DataType overload, this one spends no good and sends select analytics instead.
    /// </summary>
    private void SelectRealPower(string powerId, SlotType type)
    {
        for (int i = 0; i < powerUpSlots.Count; i++)
        {
            PowerUpSlot slot = powerUpSlots[i];
            if (slot.type == type)
            {
                if (slot.TrySelectPower(powerId))
                {
                    SendPowerSelectAnalytics(slot);
                    SubscribeToOuterEvents(slot.CurrentPower);
                    break;
                }
            }
        }
    }

    private void SelectFakePower(DataTransfer.DataType power, SlotType type)
    {
        for (int i = 0; i < powerUpSlots.Count; i++)
        {
            PowerUpSlot slot = powerUpSlots[i];
            if (slot.type == type)
            {
                if (slot.TrySelectPower(power))
                {
                    SubscribeToOuterEvents(slot.CurrentPower);
                    break;
                }
            }
        }
    }    

    private void SelectFakePower(string powerId, SlotType type)
    {
        for (int i = 0; i < powerUpSlots.Count; i++)
        {
            PowerUpSlot slot = powerUpSlots[i];
            if (slot.type == type)
            {
                if (slot.TrySelectPower(powerId))
                {
                    SubscribeToOuterEvents(slot.CurrentPower);
                    break;
                }
            }
        }
    }

    /// <summary>
    /// Selects like the overloads above but spends no good and sends no analytics.
    /// </summary>
    public void SelectFreePower(DataTransfer.DataType power, SlotType type)
    {
        for (int i = 0; i < powerUpSlots.Count; i++)
        {
            PowerUpSlot slot = powerUpSlots[i];
            if (slot.type == type)
            {
                if (slot.TrySelectPower(power))
                {
                    SubscribeToOuterEvents(slot.CurrentPower);
                    break;
                }
            }
        }
    }

    public void SelectFreePower(string powerId, SlotType type)
    {
        for (int i = 0; i < powerUpSlots.Count; i++)
        {
            PowerUpSlot slot = powerUpSlots[i];
            if (slot.type == type)
            {
                if (slot.TrySelectPower(powerId))
                {
                    SubscribeToOuterEvents(slot.CurrentPower);
                    break;
                }
            }
        }
    }

    /// <summary>
    /// Each listen event routes to OnInteractionEvent, which then checks every slot, not only this
    /// power's slot.
    /// </summary>
    private void SubscribeToOuterEvents(PowerUpInfo powerUpInfo)
    {
        for (int i = 0; i < powerUpInfo.listenEvents.Length; i++)
        {
            var listenEvent = powerUpInfo.listenEvents[i];
            DataTransfer.DataRouter.SubscribeTo(listenEvent, OnInteractionEvent);
        }
    }
    
    private void UnsubscribeToOuterEvents(PowerUpInfo powerUpInfo)
    {
        for (int i = 0; i < powerUpInfo.listenEvents.Length; i++)
        {
            var listenEvent = powerUpInfo.listenEvents[i];
            DataTransfer.DataRouter.UnsubscribeFrom(listenEvent, OnInteractionEvent);
        }
    }    

    /// <summary>
    /// Returns true after spending at the first good whose id matches; returns false when the id is
    /// absent, including for the empty tutorial list.
    /// </summary>
    public bool TrySpendGood(string goodId)
    {               
        for (int i = 0; i < _powerUpsGoods.Count; i++)
        {
            var good = _powerUpsGoods[i];
            if (good.ID == goodId)
            {
                GameRoot.Grow.SpendGood(goodId);
                return true;
            }
        }        
        return false;
    }

    private void OnActionEnded(PowerUpSlot deactivatedSlot)
    {
        // Looks for the same-type slot ranked just below the slot that ended; using it can end in
        // turn and pass control further down.
        PowerUpSlot slot = GetSecondBestPrioritySlot(deactivatedSlot);

        // if there is other available slot then we activate it
        if (slot != null)
        {
            UsePower(slot.type);
        }
    }

    /// <summary>
    /// Reads the current bool of every listen event of every slot's power; a slot with two true
    /// events gets UsePower twice, and the second call passes only if the slot is still
    /// interactive.
    /// </summary>
    private void OnInteractionEvent()
    {
        for (int i = 0; i < powerUpSlots.Count; i++)
        {
            PowerUpSlot slot = powerUpSlots[i];
            if (slot.CurrentPower != null)
            {
                for (int j = 0; j < slot.CurrentPower.listenEvents.Length; j++)
                {
                    var listenEvent = slot.CurrentPower.listenEvents[j];
                    if (DataTransfer.DataRouter.GetData<bool>(listenEvent))
                    {
                        UsePower(slot.type);
                    }
                }
            }
        }
    }

    public void UsePower(SlotType type)
    {
        for (int i = 0; i < powerUpSlots.Count; i++)
        {
            PowerUpSlot slot = powerUpSlots[i];
           if (slot.type == type)
            {
                // A slot of this type that fails either check is skipped and the next slot of the
                // same type is tried.
                if (slot.isInteractive && HasReasonToUse(slot))
                {
                    // Lower-priority slots of the same power type are disabled before this one
                    // fires.
                    DisableSlotsWithPriorityLowerThan(slot);
                    slot.TryUsePower();
                    SendPowerActivateAnalytics(slot);
                    break;
                }
            }
        }        
    }

    /// <summary>
    /// Returns false when an available slot with the same power type, a strictly higher priority
    /// and an activated power exists; with priorities 1 and 2, an active slot 2 blocks slot 1,
    /// while equal priorities never block. Every available slot is expected to have a CurrentPower.
    /// </summary>
    bool HasReasonToUse(PowerUpSlot checkSlot)
    {
        for (int i = 0; i < powerUpSlots.Count; i++)
        {
            PowerUpSlot slot = powerUpSlots[i];
            if (slot.isAvailable && slot.CurrentPower.powerUpType == checkSlot.CurrentPower.powerUpType && slot.priority > checkSlot.priority && slot.isPowerActivated)
            {
                return false;
            }
        }
        return true;
    }

    void DisableSlotsWithPriorityLowerThan(PowerUpSlot checkSlot)
    {
        for (int i = 0; i < powerUpSlots.Count; i++)
        {
            PowerUpSlot slot = powerUpSlots[i];
            // The strict comparison spares slots of equal priority and the checked slot itself.
            if (slot.isAvailable && slot.CurrentPower.powerUpType == checkSlot.CurrentPower.powerUpType && slot.priority < checkSlot.priority)
            {
                slot.Disable();
            }
        }
    }

    /// <summary>
    /// Finds the highest priority strictly below the given slot's among available slots of its
    /// power type; with priorities 3, 2 and 1, ending slot 3 gives slot 2. Starting from 0 means a
    /// slot with priority 0 or less is never picked, and among ties the first in the list is kept.
    /// </summary>
    PowerUpSlot GetSecondBestPrioritySlot(PowerUpSlot bestPrioritySlot)
    {
        float secondBestPriority = 0;
        PowerUpSlot secondBestSlot = null;
        for (int i = 0; i < powerUpSlots.Count; i++)
        {
            PowerUpSlot slot = powerUpSlots[i];
            if (slot.isAvailable && bestPrioritySlot.CurrentPower.powerUpType == slot.CurrentPower.powerUpType && bestPrioritySlot != slot && slot.priority < bestPrioritySlot.priority && slot.priority > secondBestPriority)
            {
                secondBestPriority = slot.priority;
                secondBestSlot = slot;
            }
        }        
        return secondBestSlot;        
    }

    /// <summary>
    /// Only slots holding a power are disabled; listen-event subscriptions made at selection are
    /// not removed here.
    /// </summary>
    public void Dispose()
    {
        _initialized = false;
        for (int i = 0; i < powerUpSlots.Count; i++)
        {
            var item = powerUpSlots[i];
            if (item.CurrentPower != null)
            {
                item.Disable();
            }
        }
        DataTransfer.DataRouter.UnsubscribeFrom(DataTransfer.DataType.RequestPowerUpCount, OnPowerUpCountRequest);
    }

    public SlotType StringToSlotTypeEnum(string name)
    {
        // Enum.Parse is case-sensitive and throws ArgumentException for a name that is not a
        // member.
        return (SlotType)System.Enum.Parse(typeof(SlotType), name);
    }

    public DataTransfer.DataType StringToDataTypeEnum(string name)
    {
        return (DataTransfer.DataType)System.Enum.Parse(typeof(DataTransfer.DataType), name);
    }

    /// <summary>
    /// Gives 0 when no slot has this type.
    /// </summary>
    public int SlotUsesCount(SlotType slotType)
    {
        for (int i = 0; i < powerUpSlots.Count; i++)
        {
            var slot = powerUpSlots[i];
            if (slot.type == slotType)
            {
                return slot.UseCount;
            }
        }
        return 0;
    }

    private void OnPowerUpCountRequest()
    {
        // The request channel carries the name of a DataType; a name that is not a member makes
        // the parse throw.
        string dataName = DataTransfer.DataRouter.GetData<string>(DataTransfer.DataType.RequestPowerUpCount);
        DataTransfer.DataType type = StringToDataTypeEnum(dataName);

        for (int i = 0; i < powerUpSlots.Count; i++)
        {
            PowerUpSlot slot = powerUpSlots[i];
            
            // Only the first Main slot answers, with its balance for the requested type; with no
            // Main slot no response is sent.
            if (slot.type == SlotType.Main)
            {
                int balance = slot.GetBalanceByPowerType(type);        
                DataTransfer.DataRouter.SendData<int>(DataTransfer.DataType.RespondPowerUpCount, balance);

                return;
            }
        }
    }

    private void HideUIForSlot(SlotType type)
    {
        for (int i = 0; i < powerUpSlots.Count; i++)
        {
            PowerUpSlot slot = powerUpSlots[i];
            if (slot.type == type)
            {
            }
        }
    }


    private void SendPowerSelectAnalytics(PowerUpSlot slotToUse)
    {
        // The event is named after the PowerSelected data type and carries the power type's name.
        string analytics = DataTransfer.DataType.PowerSelected.ToString();

        Dictionary<string, object> parameters = new Dictionary<string, object>();
        parameters.Add(Prefs.POWER_ID, slotToUse.CurrentPower.powerUpType.ToString());
        AnalyticsManager.SendEvent(analytics, parameters, false);
    }

    /// <summary>
    /// Only Main slots are reported. Two events with the same name go out: one with the power id
    /// and the flag set to true, then one that also carries the current level's name, with the flag
    /// set to false.
    /// </summary>
    private void SendPowerActivateAnalytics(PowerUpSlot slotToUse)
    {
        if (slotToUse.type != SlotType.Main)
            return;

        string analytics = DataTransfer.DataType.PowerActivated.ToString();

        Dictionary<string, object> parameters = new Dictionary<string, object>();
        parameters.Add(Prefs.POWER_ID, slotToUse.CurrentPower.powerUpType.ToString());
        AnalyticsManager.SendEvent(analytics, parameters, true);

        analytics = DataTransfer.DataType.PowerActivated.ToString();

        parameters = new Dictionary<string, object>();
        parameters.Add(Prefs.LEVEL_ID, GameRoot.Level.GetCurrentLevel().Name);
        parameters.Add(Prefs.POWER_ID, slotToUse.CurrentPower.powerUpType.ToString());
        AnalyticsManager.SendEvent(analytics, parameters, false);
    }

}
