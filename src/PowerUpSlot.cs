/*
 * Holds one power-up slot: its configured power list, the selected power, its charge, balance and
 * use counters, and the current slot state. Selecting a power with a positive balance replaces the
 * state with a fresh PowerInitializeState. TryUsePower asks the state to switch, and UpdateSlot,
 * called repeatedly, stores whatever state UpdateState returns, so transitions made inside states
 * take effect. States call back into the slot for UI, sound and OnPowerEnd, which raises
 * PowerEndEvent.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using Soomla.Store;
using PowerState;

[Serializable]
public class PowerUpSlot
{
    public delegate void PowerDelegate(PowerUpSlot sender);
    public event PowerDelegate PowerEndEvent;

    public PowerUpUI ui;
    public SoundManager sound;
    public SlotType type;
    public List<PowerUpInfo> powerUps;    

    [Range(0,1)]
    public float priority;
    public int Charges { get; set; }
    public int Balance { get; set; }
    public int UseCount { get; set; }
    public PowerUpInfo CurrentPower { get; private set; }

    /// <summary>
    /// A new slot starts Empty, so Initialize hides its button and counters until a power is
    /// selected.
    /// </summary>
    private PowerSlotState _state = new PowerEmptyState();

    public void Initialize()
    {
        _state.Initialize(this);
    }

    public void TrySetBalance(string id, int value)
    {
        // There is no break: every entry with a matching id gets the value, and each is saved
        // under its powerUpType name.
        for(int i = 0; i < powerUps.Count; i++)
        {
            var power = powerUps[i];
            if (power.id == id)
            {
                power.balance = value;
                PlayerPrefs.SetInt(power.powerUpType.ToString(), value);
            }
        }
    }

    public bool TrySelectPower(DataTransfer.DataType power)
    {       
        for (int i = 0; i < powerUps.Count; i++)
        {
            var currPower = powerUps[i];            
            // Takes the first matching entry with a positive balance; entries with zero balance
            // are skipped, and false is returned if none qualifies.
            if (currPower.powerUpType == power && currPower.balance > 0)
            {
                CurrentPower = currPower;                
                Balance = CurrentPower.balance;                
                _state = new PowerInitializeState();
                _state.Initialize(this);
                return true;
            }
        }
        return false;
    }

    public bool TrySelectPower(string powerId)
    {       
        for (int i = 0; i < powerUps.Count; i++)
        {
            var currPower = powerUps[i];            
            if (currPower.id == powerId && currPower.balance > 0)
            {
                CurrentPower = currPower;                
                Balance = CurrentPower.balance;                
                _state = new PowerInitializeState();
                _state.Initialize(this);
                return true;
            }
        }
        return false;
    }

    public void TryUsePower()
    {
        _state.ActivationEvent += OnSlotSwitchState;
        _state.TrySwitchState();
    }

    void OnSlotSwitchState()
    {
        UseCount++;
    }

    public void UpdateSlot()
    {
        _state = _state.UpdateState(this); 
    }

    public void OnPowerEnd()
    { 
        if (PowerEndEvent != null)
            PowerEndEvent(this);
    }

    public bool isAvailable
    {
        get
        {
            // The as/is pair is true exactly when the current state implements the interface, so
            // Empty and Inactive report unavailable.
            if (CurrentState as IInactiveState is IInactiveState)
            {
                return false;
            }
            return true;
        }
    }

    public bool isInteractive
    {
        get
        {
            if (CurrentState as IInteractiveState is IInteractiveState)
            {
                return true;
            }
            return false;
        }
    }

    public bool isPowerActivated
    {
        get
        {
            if (CurrentState as IActiveState is IActiveState)
            {
                return true;
            }
            return false;
        }
    }

    public int GetBalanceByPowerType(DataTransfer.DataType powerType)
    {
        for (int i = 0; i < powerUps.Count; i++)
        {
            PowerUpInfo power = powerUps[i];
            if (power.powerUpType == powerType)
            {
                return power.balance;
            }
        }
        // Returns 0 both for a type with zero balance and for a type not in the list.
        return 0;
    }

    PowerSlotState CurrentState
    {
        get
        {
            return _state.GetCurrentState;
        }
    }

    public PlaylistType PlayList
    {
        get
        {
            return CurrentPower.playList;
        }
    }

    public void PlaySound(PlaylistType type, bool playOnce = false)
    {
        if (sound != null)
        {
            sound.Play(type, playOnce);
        }
    }

    public void Disable()
    {
        // Only a slot in a usable state is reset; Empty or Inactive slots keep their state.
        if (isAvailable)
        {
            _state.Dispose();
            _state = new PowerInitializeState();
            _state.Initialize(this);
        }
    }
}
