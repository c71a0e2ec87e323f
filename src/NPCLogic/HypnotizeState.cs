/*
 * Stationary hypnotize attack driven by an animation event and two timers. Initialize enables the
 * HypnotizeSkill and plays the prepare animation; that animation's end event starts the attack
 * timer and the attack animation. When the attack timer of attackDuration expires, the skill is
 * disabled and the recoil timer of spawnRecoil starts. When the recoil timer expires, this state
 * is disposed and replaced by the calm state named by calmStateType. The skill is also disabled
 * the first time its trigger fires.
 */
using UnityEngine;

namespace NPCLogic
{
	public class HypnotizeState : ActionState
	{
		private Timer _attackTimer;

		private Timer _recoilTimer;

		private HypnotizeSkill _hypnotizeSkill;

		public HypnotizeState() 
			: base()
		{
		}

		public override void Initialize (NPCBehaviour behaviour)
		{
			base.Initialize (behaviour);

			_behaviour.TouchPlayerEvent += HitTarget;

			_behaviour.skillManager.InitializeAll ();
			_behaviour.skillManager.EnableSkill<HypnotizeSkill>();
			_behaviour.skillManager.SubscribeToTriggerBegin<HypnotizeSkill>(DisableSkill);

			_attackTimer = new Timer ();
			_attackTimer.SetTimeLimit = behaviour.attackDuration;
			_attackTimer.onTimeUp += EndHypnotize;

			_recoilTimer = new Timer ();
			_recoilTimer.SetTimeLimit = behaviour.spawnRecoil;
			_recoilTimer.onTimeUp += ReturnToCalm;
			_animationManager = behaviour.AnimationManager;

			_animationManager.Idle();
			_animationManager.PrepareAttack ();
			_animationManager.PrepareAttackEndEvent += StartHypnotize;

			_hypnotizeSkill = _behaviour.skillManager.GetPermanentSkill<HypnotizeSkill> () as HypnotizeSkill;
			// The skill lasts half a second longer than the attack. UpdateState keeps it in step
			// with the time left, so 1.2 s left gives 1.7 s.
			_hypnotizeSkill.duration = _behaviour.attackDuration + 0.5f;

			_state = this;
		}

		private void StartHypnotize()
		{
			_attackTimer.StartTimer ();
			_animationManager.Attack ();
		}

		private void DisableSkill(Collider2D trigger)
		{
			_behaviour.skillManager.DisableSkill<HypnotizeSkill>();
			_behaviour.skillManager.UnsubscribeFromTriggerBegin<HypnotizeSkill>(DisableSkill);
		}

		private void EndHypnotize()
		{
			ResetTimer (_attackTimer);
			_animationManager.Idle ();
			_behaviour.skillManager.DisableSkill<HypnotizeSkill>();
			_recoilTimer.StartTimer ();
		}

		private void ReturnToCalm()
		{
			// Dispose runs first, so every timer and animation handler is unhooked before the next
			// state is built.
			Dispose ();
			ResetTimer (_recoilTimer);
			_state = (CalmState)System.Activator.CreateInstance (System.Type.GetType (_behaviour.calmStateType));
			_state.Initialize (_behaviour);
		}

		private void ResetTimer(Timer timer)
		{
			timer.Reset();
		}

		public override BaseState UpdateState ()
		{
			_attackTimer.TryTick ();
			_recoilTimer.TryTick ();
			_hypnotizeSkill.duration = _attackTimer.GetTimeRest + 0.5f;
			// Passing a zero vector every frame keeps the NPC in place for the whole attack.
			_movementOperator.UpdateMovement (Vector2.zero);
			return base.UpdateState ();
		}

		private void HitTarget(Collider2D collider)
		{
		}

		public override void Dispose ()
		{
			base.Dispose ();
			ResetTimer (_attackTimer);
			ResetTimer (_recoilTimer);
			_attackTimer.onTimeUp -= EndHypnotize;
			_recoilTimer.onTimeUp -= ReturnToCalm;
			_behaviour.TouchPlayerEvent -= HitTarget;
			_animationManager.PrepareAttackEndEvent -= StartHypnotize;
			_animationManager.Idle ();
		}
	}
}
