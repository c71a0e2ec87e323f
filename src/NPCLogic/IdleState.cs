/*
 * Pause state that holds the NPC still and plays the idle animation until a timer of idleDelay
 * runs out. It then creates and initializes an instance of the type given to the constructor and
 * returns that instance from UpdateState.
 */
using UnityEngine;
using System;

namespace NPCLogic
{
	public class IdleState : CalmState
	{
		private Timer _idleTimer;

		private Type _returnState;

		public IdleState(Type returnState)
		{
			_returnState = returnState;
		}

		public override void Initialize (NPCBehaviour behaviour)
		{
			_behaviour = behaviour;
			_movementOperator = behaviour.GetMovementOperator;
			behaviour.GetComponent<NPCAnimationManager> ().Idle ();
			_behaviour.ShowCurrentState = this.GetType().ToString();
			_idleTimer = new Timer ();
			_idleTimer.SetTimeLimit = behaviour.idleDelay;
			_idleTimer.onTimeUp += OnIdleEnd;
			_idleTimer.StartTimer ();
			_state = this;
		}

		public override BaseState UpdateState ()
		{
			// After OnIdleEnd has run, _state is the new state and Dispose has nulled the timer,
			// so this check stops further ticking.
			if (_state == this) 
			{
				_idleTimer.TryTick ();
				UpdateMovement ();
			}

			return _state;
		}

		private void OnIdleEnd()
		{
			_idleTimer.ResetToBegin ();
			_state = (NPCState)System.Activator.CreateInstance (_returnState);
			_state.Initialize (_behaviour);
			Dispose ();
		}

		protected  override void UpdateMovement ()
		{
			_movementOperator.UpdateMovement (Vector2.zero);
		}

		public override void Dispose()
		{
			_idleTimer.Reset ();
			_idleTimer = null;
		}
	}
}
