/*
 * First state of a power-up slot. Initialize loads the slot's charges from the current power and
 * resets its UI, and may hand straight over to cooldown. A later TrySwitchState picks a permanent
 * or timed active state.
 */
using UnityEngine;
using DataTransfer;

namespace PowerState
{
	public class PowerInitializeState : PowerSlotState, IInteractiveState
	{	
		public PowerInitializeState() : base()
		{
		}

		public override void Initialize (PowerUpSlot slot)
		{	
			base.Initialize(slot);

			_slot.Charges = _slot.CurrentPower.charges;
			ShowPowerUI();
		}

		private void ShowPowerUI()
		{
			_slot.ui.ToggleScreen(_slot.CurrentPower.uiSkinType);
			_slot.ui.ToggleCounters(_slot.CurrentPower.showCounters);
			_slot.ui.SetChargeLeft(_slot.Charges);
			_slot.ui.SetDurationLeft(_slot.CurrentPower.duration);
			_slot.ui.StandByButton();
			_slot.ui.SetProgress(0);

			// When startFromCooldown is set, _state becomes an initialized cooldown state, which
			// UpdateState hands to the slot.
			if (_slot.CurrentPower.startFromCooldown)
			{
				_state = new PowerCoolDownState();
				_state.Initialize(_slot);
			}
		}

		public override void TrySwitchState()
		{
			_state = StateSelection();
			_state.Initialize(_slot);
		}

		private PowerSlotState StateSelection()
		{
			// A duration of 0 selects PowerActivePermanentState; any other value, for example 5,
			// selects PowerActiveState.
			if (_slot.CurrentPower.duration == 0)
			{
				return new PowerActivePermanentState();
			}

			return new PowerActiveState();
		}

		public override PowerSlotState UpdateState (PowerUpSlot slot)
		{
			
			return _state;
		}

		public override void Dispose ()
		{
		}
	}
}
