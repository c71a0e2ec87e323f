/*
 * Start-up state. Its constructor prepares the animation hash ids and the movement operator, then
 * builds and initializes the calm state named by the behaviour's calmStateType string, which every
 * update returns.
 */
using System;
using UnityEngine;

namespace NPCLogic
{
	public class PreloadState : NPCState
	{
		public PreloadState (NPCBehaviour behaviour) : base()
		{
			behaviour.GetComponent<NPCAnimationManager> ().InitHashIds ();
			behaviour.GetMovementOperator.Init ();
			_state = (NPCState)Activator.CreateInstance (Type.GetType (behaviour.calmStateType));
			_state.Initialize (behaviour);
		}

		public override void Initialize (NPCBehaviour behaviour)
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
