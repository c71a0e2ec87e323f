/*
 * Jump-then-dash attack driven by animation events. Initialize shows a lethal warning sign, starts
 * the vertical animation and turns the NPC. The jump start event starts the jump and plays the
 * attack sound. The jump end event hides the sign, ends the jump, turns the NPC again and sets the
 * dash direction. Each update moves the NPC along that direction at the Trap-scaled default speed,
 * and touching the player sends it a Hit message.
 */
using UnityEngine;

namespace NPCLogic
{
	public class StartledState : ActionState
	{
		private Vector2 _directionBody;

		/// <summary>
		/// Zero until StartDash copies the body direction, so updates before the jump ends pass a
		/// zero vector.
		/// </summary>
		private Vector2 _directionMovement;

		private Player _player;

		private float _defaultSpeed;

		private Transform _warningSign;

		public StartledState() 
			: base()
		{
		}

		public override void Initialize (NPCBehaviour behaviour)
		{
			// base.Initialize sets _movementOperator, which the speed read further down depends
			// on.
			base.Initialize (behaviour);

			_behaviour = behaviour;
			_transform = behaviour.transform;
			_player = behaviour.target;
			_behaviour.TouchPlayerEvent += HitTarget;
			_animationManager = _behaviour.GetComponent<NPCAnimationManager>();
			_animationManager.JumpStartEvent += Jump;
			_animationManager.JumpEndEvent += StartDash;
			_animationManager.MoveVertical (1);
			UpdateBodyDirection ();
			_defaultSpeed = _movementOperator.moveSpeed;
			_state = this;
			ShowWarningSign();
		}

		private void ShowWarningSign()
		{
			if (_behaviour.warningSign)
			{
				Collider2D collider = _behaviour.GetComponent<Collider2D>();
				Vector3 spawnPosition = new Vector3(collider.bounds.center.x, collider.bounds.center.y + collider.bounds.extents.y, _behaviour.transform.position.z);
				_warningSign = PathologicalGames.PoolManager.Pools [PoolName.VISUAL_EFFECTS].Spawn (_behaviour.warningSign.transform);
				_warningSign.transform.position = spawnPosition;
				_warningSign.GetComponent<WarningSignAnimationManager> ().Init ();
				_warningSign.GetComponent<WarningSignAnimationManager> ().ToggleState (WarningType.Lethal);
			}
		}

		private void HideWarningSign()
		{
			if (_warningSign)
			{
				PathologicalGames.PoolManager.Pools [PoolName.VISUAL_EFFECTS].Despawn (_warningSign);
				_warningSign = null;
			}
		}

		protected override void ReactOnTarget()
		{
			base.ReactOnTarget ();
		}

		private void Jump()
		{
			_movementOperator.JumpStart ();
			_behaviour.PlaySound (PlaylistType.Attack);
		}

		private void StartDash()
		{
			HideWarningSign();
			// The dash uses the direction computed before this event; the later
			// UpdateBodyDirection call only updates _directionBody and the facing.
			_directionMovement = _directionBody;
			_animationManager.MoveVertical (0);
			_movementOperator.JumpEnd ();
			UpdateBodyDirection ();
			_behaviour.PlaySound (PlaylistType.Move);
		}

		private void UpdateBodyDirection()
		{
			// The Vector3 result is narrowed to a Vector2 by dropping z.
			_directionBody = CalculateDirection ();
			_behaviour.transform.localScale = new Vector3(_directionBody.x * -1, _behaviour.transform.localScale.y, _behaviour.transform.localScale.z);

		}

		private Vector3 CalculateDirection()
		{
			Vector3 direction = Vector3.zero;
			
			if (_behaviour.dynamicSightDirection)
			{
				if (_player.transform.position.x < _transform.position.x)
				{
					direction = Vector3.right;
				} else {
					direction = Vector3.left;
				}
			} else {
				switch (_behaviour.defaultSightDirection)
				{
				case HorizontalSide.Left:
					direction = Vector3.left;
					break;
				case HorizontalSide.Right:
					direction = Vector3.right;
					break;
				}
			}
			return direction;
		}

		public override BaseState UpdateState()
		{
			_movementOperator.moveSpeed = _defaultSpeed*TimeManager.TimeScale(TimeChannelType.Trap);
			_movementOperator.UpdateMovement (_directionMovement);
			// A magnitude is never negative, so Abs leaves it unchanged: the value is 1 while
			// dashing and 0 before.
			_animationManager.MoveHorizontal (Mathf.Abs (_directionMovement.magnitude));
			return base.UpdateState ();
		}

		private void HitTarget(Collider2D collider)
		{
			collider.SendMessage ("Hit", 1, SendMessageOptions.DontRequireReceiver);
		}

		public override void Dispose()
		{
			base.Dispose ();
			HideWarningSign ();
			_behaviour.TouchPlayerEvent -= HitTarget;
			_animationManager.JumpStartEvent -= Jump;
			_animationManager.JumpEndEvent -= StartDash;
		}
	}
}
