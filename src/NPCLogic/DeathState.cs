/*
 * Final state that makes itself current in its constructor and returns itself on every update.
 */
using UnityEngine;

namespace NPCLogic
{
	public class DeathState : NPCState
	{
		public DeathState() : base()
		{
			_state = this;
		}
		
		public override void Initialize (NPCBehaviour behaviour)
		{
			base.Initialize();
		}
		
		public override BaseState UpdateState()
		{
			return _state;
		}
		
		public override void Dispose()
		{
			base.Dispose();
		}
	}
}
