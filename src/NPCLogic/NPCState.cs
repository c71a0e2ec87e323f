/*
 * Shared base for NPC states. It holds the behaviour, transform and movement operator, plus
 * _state, the state that UpdateState hands back to the caller.
 */
using UnityEngine;

namespace NPCLogic
{
	public class NPCState : BaseState
	{
		protected NPCState _state;

		protected NPCBehaviour _behaviour;

		protected Transform _transform;

		protected MovementOperator _movementOperator;

		public NPCState() : base()
		{
		}

		public virtual void Initialize (NPCBehaviour behaviour)
		{
			base.Initialize ();
		}

		public override BaseState UpdateState()
		{
			return _state;
		}

		public override void Dispose()
		{
		}
	}
}
