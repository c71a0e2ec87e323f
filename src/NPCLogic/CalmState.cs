/*
 * Base for calm states: each UpdateState runs UpdateSight and then ReactOnTargetMissing, both
 * empty hooks that subclasses fill in and may use to replace _state, then returns _state.
 */
namespace NPCLogic
{
	public class CalmState : NPCState
	{

		public CalmState() : base()
		{
		}

		public override void Initialize (NPCBehaviour behaviour)
		{
			_state = this;
		}

		public override BaseState UpdateState ()
		{
			UpdateSight ();
			ReactOnTargetMissing ();

			return _state;
		}

		protected virtual void UpdateSight () 
		{
		}

		protected virtual void ReactOnTargetMissing () 
		{
		}

		protected virtual void UpdateMovement () 
		{
		}

		public override void Dispose ()
		{
		}
	}
}
