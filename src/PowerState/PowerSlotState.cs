/*
 * Base for power-up slot states. Initialize binds the slot and sets _state to the state itself. A
 * subclass moves on by replacing _state, which it returns from UpdateState.
 */
using UnityEngine;

namespace PowerState
{
	public abstract class PowerSlotState
	{
		protected PowerSlotState _state;
		protected PowerUpSlot _slot;

		public delegate void ActivationDelegate();
		public event ActivationDelegate ActivationEvent;

		public abstract PowerSlotState UpdateState (PowerUpSlot slot);
		public abstract void TrySwitchState();
		public abstract void Dispose();

		protected PowerSlotState()
		{
		}

		public virtual void Initialize (PowerUpSlot slot)
		{
			_slot = slot;
			_state = this;
		}

		protected virtual void SendActivateEvent()
		{
			if (ActivationEvent != null)
			{
				ActivationEvent();
			}
		}

		public virtual PowerSlotState GetCurrentState {
			get {
				// Before Initialize, _state is null, and each call returns a fresh
				// PowerEmptyState.
				if (_state == null)
				{
					return new PowerEmptyState();
				}

				return _state;
			}
		}
	}
}
