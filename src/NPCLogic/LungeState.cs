/*
 * Lunge attack. Initialize shows a lethal warning sign shifted by warningOffset and starts a timer
 * of attackDelay. When the timer fires, GoLunge plays the attack animation and sound, removes the
 * sign and detaches the timer. The animation's end event then switches to the calm state named by
 * calmStateType, plays the landing sound and returns the animation to idle. UpdateState only ticks
 * the timer and does not move the NPC itself.
 */
using UnityEngine;

namespace NPCLogic
{
	public class LungeState : ActionState
	{
		private  Transform _warningSign;

		private Timer _launchTimer;

		public LungeState() 
			: base()
		{
		}

		public override void Initialize (NPCBehaviour behaviour)
		{
			base.Initialize ();

			_behaviour = behaviour;
			_animationManager = behaviour.GetComponent<NPCAnimationManager> ();
			_animationManager.AttackEndEvent += ReturnToCalm;			
			_launchTimer = new Timer();
			_launchTimer.SetTimeLimit = behaviour.attackDelay;
			_launchTimer.onTimeUp += GoLunge;
			_launchTimer.StartTimer ();
			ShowWarningSign();
			_state = this;
		}

		private void GoLunge()
		{
			_animationManager.Attack ();
			_behaviour.PlaySound (PlaylistType.Attack);
			HideWarningSign ();
			ResetTimer ();
		}

		private void ReturnToCalm()
		{
			// The end handler is removed only after the next state is initialized; from then on,
			// attack-end events no longer reach this state.
			_state = (CalmState)System.Activator.CreateInstance (System.Type.GetType (_behaviour.calmStateType));
			_state.Initialize (_behaviour);
			_animationManager.AttackEndEvent -= ReturnToCalm;
			_animationManager.Idle ();
			_behaviour.PlaySound (PlaylistType.Landing);
			Dispose ();
		}

		private void ShowWarningSign()
		{
			if (_behaviour.warningSign)
			{
				Collider2D collider = _behaviour.GetComponent<Collider2D>();
				Vector3 spawnPosition = new Vector3(collider.bounds.center.x, collider.bounds.center.y + collider.bounds.extents.y, _behaviour.transform.position.z);
				_warningSign = PathologicalGames.PoolManager.Pools [PoolName.VISUAL_EFFECTS].Spawn (_behaviour.warningSign.transform);
				_warningSign.transform.position = spawnPosition + (Vector3)_behaviour.warningOffset;
				_warningSign.GetComponent<WarningSignAnimationManager> ().Init ();
				_warningSign.GetComponent<WarningSignAnimationManager> ().ToggleState (WarningType.Lethal);
			}
		}

		private void HideWarningSign()
		{
			if (_warningSign)
			{
				PathologicalGames.PoolManager.Pools [PoolName.VISUAL_EFFECTS].Despawn (_warningSign);
			}
		}

		private void ResetTimer()
		{
			// Unhooking GoLunge means the timer cannot call it a second time.
			_launchTimer.Reset ();
			_launchTimer.onTimeUp -= GoLunge;
		}
	
		protected override void ReactOnTarget ()
		{
			base.ReactOnTarget ();
		}

		public override BaseState UpdateState()
		{
			_launchTimer.TryTick ();
			return _state;
		}

		public override void Dispose()
		{

		}
	}
}
