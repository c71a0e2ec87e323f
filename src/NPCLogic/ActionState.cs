/*
 * Base for attack states: Initialize gathers the behaviour, its movement operator and its
 * animation manager, and each UpdateState runs the ReactOnTarget hook before returning the current
 * state.
 */
using UnityEngine;

namespace NPCLogic
{
	public class ActionState : NPCState
	{
		protected NPCAnimationManager _animationManager;

		public ActionState() 
			: base()
		{
		}

		public override void Initialize(NPCBehaviour behaviour)
		{
			base.Initialize ();
			_movementOperator = behaviour.GetMovementOperator;
			_animationManager = behaviour.GetComponent<NPCAnimationManager> ();
			_behaviour = behaviour;
		}

		public override BaseState UpdateState()
		{
			ReactOnTarget ();
			return _state;
		}

		protected virtual void ReactOnTarget(){}

		public override void Dispose()
		{
		}
	}
}
