/*
 * Do-nothing state that is its own current state, so every update returns itself.
 */
namespace NPCLogic
{
	public class EmptyState : NPCState
	{
		public EmptyState()
			: base()
		{
			_state = this;
		}

		public override void Initialize (NPCBehaviour behaviour)
		{
		}

		public override BaseState UpdateState ()
		{
			return base.UpdateState ();
		}

		public override void Dispose ()
		{
		}
	}
}
