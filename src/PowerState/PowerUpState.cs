/*
 * Defines the power slot states and their transitions. Idle moves to Active when TrySwitchState is
 * called. Active spends a charge, sends the power's ratio through DataRouter and runs a timer for
 * the power's duration; it then moves to Idle if charges remain, to Cooldown if none remain, or to
 * Inactive for single-use powers. Cooldown refills the charges after its timer and returns to
 * Idle. Each state swaps itself out by assigning _state and initializing the successor, and the
 * slot picks that up from UpdateState's return value. Active and Permanent send 0 on Dispose to
 * turn the power's effect off.
 */
using UnityEngine;

namespace PowerState
{
    public class PowerActivePermanentState: PowerSlotState, IActiveState
    {
        public PowerActivePermanentState()
            : base()
        {

        }

        public override void Initialize(PowerUpSlot slot)
        {
            base.Initialize(slot);
            // The ratio is sent once; UpdateState returns _state unchanged, so this state ends
            // only when the slot disposes it, which sends 0.
            DataTransfer.DataRouter.SendData<float>(_slot.CurrentPower.powerUpType, _slot.CurrentPower.powerRatio);
        }

        public override PowerSlotState UpdateState(PowerUpSlot slot)
        {
            return _state;
        }

        public override void TrySwitchState()
        {
            
        }
        public override void Dispose()
        {
            DataTransfer.DataRouter.SendData<float>(_slot.CurrentPower.powerUpType, 0);
        }        
    }

    public class PowerActiveState : PowerSlotState, IActiveState, IInteractiveState
    {            
        Timer _timer;
        
        public PowerActiveState() : base()
        {
            
        }

        public override void Initialize(PowerUpSlot slot)
        {
            base.Initialize(slot);
            InitUI();
            // The charge is spent before the timer starts, so Charges already reflects this use
            // when ActiveEnd checks it for zero.
            SpendCharge();
            InitTimer();
            DataTransfer.DataRouter.SendData<float>(_slot.CurrentPower.powerUpType, _slot.CurrentPower.powerRatio);
            SendActivateEvent();
            _slot.UseCount++;
            _slot.PlaySound(_slot.PlayList);
        }

        void InitUI()
        {
            _slot.ui.ActivateButton();
        }

        void SpendCharge()
        {
            _slot.Charges--;
            _slot.ui.SetChargeLeft(_slot.Charges);
        }

        void InitTimer()
        {
            _timer = new Timer();
            _timer.SetTimeLimit = _slot.CurrentPower.duration;
            _timer.onTimeUp += ActiveEnd;
            _timer.StartTimer();
        }

        protected override void SendActivateEvent()
        {
            base.SendActivateEvent();
        } 

        public override PowerSlotState UpdateState(PowerUpSlot slot)
        {
            if (_state == this)
            {
                _timer.TryTick();
                // If TryTick raises onTimeUp, ActiveEnd's Dispose sets _timer to null within this
                // call, so the UI update has to check it again.
                if (_timer != null)
                {
                    _slot.ui.SetProgress(_timer.GetAbsoluteProgress);
                    _slot.ui.SetDurationLeft(_timer.GetTimeRest);
                }
            }
            return _state;
        }

        public override void TrySwitchState()
        {

        }

        void ActiveEnd()
        {
            // Acts only while this state is still current, so a late callback cannot create a
            // second successor.
            if (_state == this)
            {
                Dispose();

                // Every branch ends with PowerEndEvent raised: directly for Inactive, and through
                // the Initialize of Cooldown and Idle.
                if (_slot.Charges == 0)
                {
                    if (_slot.CurrentPower.singleUse)
                    {
                        _state = new PowerInactiveState();
                        _state.Initialize(_slot);
                        _slot.OnPowerEnd();
                    }
                    else
                    {
                        _state = new PowerCoolDownState();
                        _state.Initialize(_slot);
                    }
                }
                else
                {
                    _state = new PowerIdleState();
                    _state.Initialize(_slot);
                }
            }
        }

        public override void Dispose()
        {
            if (_timer != null)
            {
                _timer.Reset();
            }
            _timer = null;
            _slot.ui.DeactivateButton();
            DataTransfer.DataRouter.SendData<float>(_slot.CurrentPower.powerUpType, 0);
        }       
    }

    public class PowerCoolDownState : PowerSlotState
    {
        Timer _timer;

        public PowerCoolDownState()
            : base()
        {

        }

        public override void Initialize(PowerUpSlot slot)
        {
            base.Initialize(slot);
            InitUI();
            InitTimer();
            _slot.OnPowerEnd();
        }

        void InitUI()
        {

        }

        void InitTimer()
        {
            _timer = new Timer();
            _timer.SetTimeLimit = _slot.CurrentPower.cooldown;
            _timer.onTimeUp += TimeUp;
            _timer.StartTimer();
        }

        void TimeUp()
        {
            Dispose();
            // Charges are refilled to the power's full count before Idle's Initialize displays
            // them.
            _slot.Charges = _slot.CurrentPower.charges;
            _state = new PowerIdleState();
            _state.Initialize(_slot);
        }

        public override PowerSlotState UpdateState(PowerUpSlot slot)
        {
            if (_state == this)
            {
                _timer.TryTick();
                if (_timer != null)
                {
                    // Progress is inverted, so if GetAbsoluteProgress rises from 0 to 1 the bar
                    // drains from full to empty; 2.5 s into a 10 s cooldown would show 0.75.
                    _slot.ui.SetProgress(1-_timer.GetAbsoluteProgress);
                    _slot.ui.SetDurationLeft(_timer.GetTimeRest);
                }
            }
                return _state;
        }

        public override void TrySwitchState()
        {
        }

        public override void Dispose()
        {
            _timer.Reset();
            _timer = null;
        }        
    }

    public class PowerEmptyState : PowerSlotState, IInactiveState
    {
        public PowerEmptyState()
            : base()
        {

        }

        public override void Initialize(PowerUpSlot slot)
        {
            base.Initialize(slot);
            // Empty hides the button, whereas Inactive only calls DeactivateButton.
            _slot.ui.HideButton();
            _slot.ui.HideCounters();            
        }

        public override PowerSlotState UpdateState(PowerUpSlot slot)
        {
            return this;
        }

        public override void TrySwitchState()
        {

        }

        public override void Dispose()
        {           
        }
    }

    public class PowerIdleState : PowerSlotState, IInteractiveState
    {
        public PowerIdleState()
            : base()
        {

        }

        public override void Initialize(PowerUpSlot slot)
        {
            base.Initialize(slot);
            ShowPowerUI();
            // Idle announces the end of the previous use on entry, which covers returns from both
            // Active and Cooldown.
            _slot.OnPowerEnd();
        }
        
        void ShowPowerUI()
        {            
            _slot.ui.SetChargeLeft(_slot.Charges);
            _slot.ui.SetDurationLeft(_slot.CurrentPower.duration);
            _slot.ui.StandByButton();
            _slot.ui.SetProgress(0);
        }

        public override PowerSlotState UpdateState(PowerUpSlot slot)
        {
            return _state;
        }

        public override void TrySwitchState()
        {
            // The guard lets only the first call create an Active state; later calls on this
            // replaced instance do nothing.
            if (_state == this)
            {
                _state = new PowerActiveState();
                _state.Initialize(_slot);
            }
        }

        public override void Dispose()
        {
        }
    }
}
