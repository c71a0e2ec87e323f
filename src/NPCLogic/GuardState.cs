using UnityEngine;

namespace NPCLogic
{
	/// <summary>
	/// Guard state. Охранник ждет и стоит на месте.
	/// Как только цель (ПЕРСОН) оказывается в зоне видимости, он
	/// после ожидания переходит в Action State.
	/// </summary>
	public class GuardState : CalmState
	{	
		private float _sightRange;

		private Player _player;

		public GuardState() : base()
		{
		}

		public override void Initialize (NPCBehaviour behaviour)
		{
			_behaviour = behaviour;
			_behaviour.ShowCurrentState = this.GetType().ToString();
			_transform = behaviour.transform;
			_player = behaviour.target;
			_sightRange = behaviour.sightRange;
			_movementOperator = behaviour.GetMovementOperator;
			_movementOperator.UpdateMovement (Vector2.zero);
			_state = this;
		}

		protected override void UpdateSight ()
		{
			if (Mathf.Abs (_transform.position.x - _player.transform.position.x) < _sightRange) {
				_state = new IdleState (System.Type.GetType(_behaviour.actionStateType));
				_state.Initialize (_behaviour);
			}
		}

		protected override void ReactOnTargetMissing ()
		{
			base.ReactOnTargetMissing ();
			_movementOperator.UpdateMovement (Vector2.zero);
		}

		public override void Dispose ()
		{
			base.Dispose ();
		}

	
	}
}
