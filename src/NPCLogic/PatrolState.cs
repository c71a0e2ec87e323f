/*
 * Walks back and forth within patrolRange of a start point, which is patrolPoint when one is set
 * and otherwise the NPC's own position. Each update scales speed by the Trap time channel. It then
 * either keeps moving in the current direction or, at an edge, hands over to an IdleState that
 * creates a fresh PatrolState when it ends. Touching the player sends it a Hit message until
 * Dispose unhooks the handler.
 */
using UnityEngine;

namespace NPCLogic
{
	/// <summary>
	/// Patrol state. Это состояние движения по треку
	/// в пределах patrolRange от стартовой позиции NPC.
	/// 
	/// Логика реализации поведения заключается в чередовании состояний:
	/// 
	/// 1) Движение в сторону крайней точки трека
	/// 2) Ожидание (задержка перед тем как развернуться)
	/// 3) Движение в сторону противоположной крайней точки трека
	/// 4) Goto 2
	/// </summary>
	public class PatrolState : CalmState
	{
		private NPCAnimationManager _animationManager;

		private Player _player;

		private Vector3 _startPosition;

		private Vector2 _direction = Vector2.zero;

		private Vector2 _destination = Vector2.zero;

		private float _sightRange;

		private float _patrolRange;

		private float _defaultSpeed;

		public PatrolState()  : base()
		{
		}
			
		public override void Initialize (NPCBehaviour behaviour) 
		{
			_player = behaviour.target;
			_behaviour = behaviour;
			_transform = behaviour.transform;
			_movementOperator = behaviour.GetMovementOperator;
			_startPosition = behaviour.patrolPoint ? behaviour.patrolPoint.position : behaviour.transform.position;
			_sightRange = behaviour.sightRange;
			_patrolRange = behaviour.patrolRange;

			_animationManager = _behaviour.GetComponent<NPCAnimationManager>();
			_animationManager.Idle();

			_defaultSpeed = _movementOperator.moveSpeed;

			_direction = Vector2.left;

			// Because _direction is left here, the left edge is checked. An NPC already at or past
			// that edge starts walking right; any other NPC starts walking left.
			if (ReachPatrolSide())
			{
				_direction = Vector2.right;
			} else {
				_direction = Vector2.left;
			}

			float turnMultiplier = 1;

			if (_behaviour.autoTurn)
			{
				// With autoTurn the sprite faces the way it walks: moving right (x of 1) gives a
				// scale x of -1.
				turnMultiplier = -1 * _direction.x;
			}

			_behaviour.transform.localScale = new Vector3(turnMultiplier, _behaviour.transform.localScale.y, _behaviour.transform.localScale.z);
			_behaviour.TouchPlayerEvent += HitTarget;
			_state = this;
			PlaySound (PlaylistType.Move);
		}


		protected override void UpdateSight ()
		{
			_movementOperator.moveSpeed = _defaultSpeed*TimeManager.TimeScale(TimeChannelType.Trap);
		}

		private void PlayerTracking()
		{
		}

		protected override void ReactOnTargetMissing ()
		{
			if (ReachPatrolSide())
			{
				_direction *= -1;
				_state = new IdleState (typeof(PatrolState));
				_state.Initialize (_behaviour);
				Dispose ();
			} else
			{
				_movementOperator.UpdateMovement (_direction);
				_animationManager.MoveHorizontal (Mathf.Abs( _direction.x));
			}
		}

		private bool ReachPatrolSide()
		{
			// Edge point on the side of _direction: a start x of 10, range 3 and direction left
			// give 7.
			_destination = new Vector2 (_startPosition.x + _patrolRange * Mathf.Sign (_direction.x), _behaviour.transform.position.y);

			// True once the NPC is at or beyond that edge on either side. With a range of zero the
			// edge equals the start, so neither test passes and the edge is never reached.
			if (_behaviour.transform.position.x <= _destination.x && _destination.x < _startPosition.x || _behaviour.transform.position.x >= _destination.x && _destination.x > _startPosition.x)
			{
				return true;
			}
			return false;
		}

		private void HitTarget(Collider2D collider)
		{
			collider.SendMessage("Hit", 1, SendMessageOptions.DontRequireReceiver);
		}

		protected void PlaySound(PlaylistType type, bool oneShot = false)
		{
			if (_behaviour.soundManager != null)
			{
				_behaviour.soundManager.Play (type, oneShot);
			}
		}

		public override void Dispose ()
		{
			base.Dispose ();
			_behaviour.TouchPlayerEvent -= HitTarget;
		}
	}
}
