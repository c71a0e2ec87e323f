/*
 * Makes the player run slowly with a hypnotized animation for a limited time, then returns to
 * FreeRunState. If durability runs out or the player leaves the camera view, it switches to
 * DeathState instead. Either exit restores run speed and the normal animation in Dispose.
 */
using DataTransfer;
using UnityEngine;

namespace PlayerLogic
{
    public class HypnotizedState : ActionState
    {
        private Timer _hypnosisTimer;

        public HypnotizedState(Player player, float duration) : base(player)
        {
            _hypnosisTimer = new Timer();
            // The limit scales with debuffInfluence. For example, duration 4 with an influence of
            // 0.5 gives a 2-second limit.
            _hypnosisTimer.SetTimeLimit = duration * player.debuffInfluence;
            _hypnosisTimer.onTimeUp += OnHypnosisEnd;
            _hypnosisTimer.StartTimer();

            _pb.SetConstantSpeed(1);
            
            _animationManager.Landing();
            _animationManager.Run(0.5f * TimeManager.TimeScale(TimeChannelType.Player), 1);

            _animationManager.SwitchHypnotized(true);

            _skillsManager.DisableSkill<HypnosisListener>();

            _player.DamageListener.DurabilityEmptyEvent += OnDeath;

            Camera.main.GetComponent<CameraBehaviour>().OutOfViewEvent += OnDeath;
        }

        public override PlayerState UpdateState(Player player)
        {
            if (_state == this)
            {
                // The timer is ticked only while this instance is still current, but the base
                // UpdateState runs either way.
                _hypnosisTimer.TryTick();
            }

            return base.UpdateState(player);
        }

        /// <summary>
        /// The body is left empty so quicksand triggers have no effect while hypnotized.
        /// </summary>
        protected override void OnQuicksand(Collider2D trigger) { }

        private void OnHypnosisEnd()
        {
            Dispose();
            _state = new FreeRunState(_player);
            // On both exit paths here, the successor's Initialize is called right away.
            _state.Initialize();
        }

        private void ResetTimer()
        {
            _hypnosisTimer.Reset();
            _hypnosisTimer.onTimeUp -= OnHypnosisEnd;
        }

        private void OnDeath()
        {
            Dispose();
            _state = new DeathState(_playerTransform);
            _state.Initialize();
        }

        protected override void Dispose()
        {
            base.Dispose();

            ResetTimer();
            _pb.SetConstantSpeed(_player.runSpeed);
            _animationManager.SwitchHypnotized(false);
            Camera.main.GetComponent<CameraBehaviour>().OutOfViewEvent -= OnDeath;
            _player.DamageListener.DurabilityEmptyEvent -= OnDeath;
        }
    }
}
