/*
 * Charge attack. Initialize shows a lethal warning sign above the collider and starts a timer of
 * attackDelay. When the timer fires, GoEnforce removes the sign, turns the NPC toward its default
 * sight side and plays the attack sound. From then on, each update moves the NPC in that direction
 * at the time-scaled default speed, and touching the player sends it a Hit message. Dispose
 * detaches the timer and touch handlers.
 */
using UnityEngine;

namespace NPCLogic
{
	public class EnforceState : ActionState
	{
		private Timer _launchTimer;

		private float _defaultSpeed;

		/// <summary>
		/// Stays zero until GoEnforce sets it, so updates before the timer fires pass a zero vector
		/// and keep the NPC in place.
		/// </summary>
		private Vector2 _movementDirection;

		private Transform _warningSign;

		public EnforceState() 
			: base()
		{
		}

		public override void Initialize (NPCBehaviour behaviour)
		{
			base.Initialize ();
			_movementOperator = behaviour.GetMovementOperator;
			_behaviour = behaviour;
			_defaultSpeed = _movementOperator.moveSpeed;
			behaviour.TouchPlayerEvent += HitTarget;
			_launchTimer = new Timer ();
			_launchTimer.SetTimeLimit = behaviour.attackDelay;
			_launchTimer.onTimeUp += GoEnforce;
			_launchTimer.StartTimer ();
			ShowWarningSign();
			_state = this;
		}

		private void GoEnforce()
		{
			if (_warningSign)
			{
				PathologicalGames.PoolManager.Pools [PoolName.VISUAL_EFFECTS].Despawn (_warningSign.transform);
			}
			ResetTimer ();
			_movementDirection = _behaviour.defaultSightDirection.GetSideVector2();
			// Flips the sprite to face the charge: a direction x of 1 gives a scale x of -1.
			_behaviour.transform.localScale = new Vector3(_movementDirection.x*-1, 1, 1);
			_behaviour.PlaySound (PlaylistType.Attack);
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

		public override BaseState UpdateState()
		{
			ReactOnTarget ();
			_launchTimer.TryTick ();
			return _state;
		}

		private void ResetTimer()
		{
			_launchTimer.Reset ();
			_launchTimer.onTimeUp -= GoEnforce;
		}

		protected override void ReactOnTarget ()
		{
			// Speed is recomputed every frame from the value read at Initialize, so a Trap time
			// scale of 0.5 halves it.
			_movementOperator.moveSpeed = _defaultSpeed*TimeManager.TimeScale (TimeChannelType.Trap);
			_movementOperator.UpdateMovement (_movementDirection);
		}

		private void HitTarget(Collider2D collider)
		{
			collider.SendMessage ("Hit", 1, SendMessageOptions.DontRequireReceiver);
		}

		public override void Dispose()
		{
			ResetTimer ();
			_behaviour.TouchPlayerEvent -= HitTarget;
			base.Dispose ();
		}
	}
}
