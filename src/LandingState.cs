/*
 * Waits for the player to touch a surface before returning to running. BlockGetTouch is enabled
 * and its collision-begin event calls EnterSurface, which unsubscribes and starts the landing
 * timer. UpdateState ticks that timer, and on time-up LandingComplete disposes and switches to
 * FreeRunState. If durability runs out, OnDeath switches to DeathState instead.
 */
using UnityEngine;

public class LandingState : PlayerState
{
    private const float _landingTimeOut = 0f;
    private readonly SkillsManager _skillsManager;

    private readonly Timer _landingTimer;

    public LandingState(Player player)
    {
        _player = player;
        _playerTransform = player.transform;

        _skillsManager = player.skillsManager;
        _skillsManager.EnableSkill<BlockGetTouch>();
        _skillsManager.SubscribeToCollisionBegin<BlockGetTouch>(EnterSurface);

        _landingTimer = new Timer();
        _landingTimer.SetTimeLimit = _landingTimeOut;
        _landingTimer.onTimeUp += LandingComplete;

        _player.gameObject.GetComponent<DamageListener>().DurabilityEmptyEvent += OnDeath;

        _state = this;
    }

    private void EnterSurface(Collision2D collision)
    {
        // Unsubscribing at the first contact keeps later collisions from restarting the timer
        // while it runs.
        _skillsManager.UnsubscribeToCollisionBegin<BlockGetTouch>(EnterSurface);

        _landingTimer.StartTimer();
    }

    private void LandingComplete()
    {
        Dispose();

        _skillsManager.DisableSkill<BlockGetTouch>();
        _state = new FreeRunState(_player);
    }

    private void OnDeath()
    {
        Dispose();
        _state = new DeathState(_playerTransform);
    }

    public override void Initialize()
    {
        base.Initialize();
    }

    public override PlayerState UpdateState(Player player)
    {
        _landingTimer.TryTick();

        return _state;
    }

    public override void SwitchState()
    {
        base.SwitchState();
    }

    /// <summary>
    /// Dispose is reached from both LandingComplete and OnDeath, so it clears the timer hookup and
    /// the BlockGetTouch subscription even when EnterSurface already removed the latter.
    /// </summary>
    protected override void Dispose()
    {
        _player.gameObject.GetComponent<DamageListener>().DurabilityEmptyEvent -= OnDeath;

        _landingTimer.Reset();
        _landingTimer.onTimeUp -= LandingComplete;

        _skillsManager.DisableSkill<BlockGetTouch>();
        _skillsManager.UnsubscribeToCollisionBegin<BlockGetTouch>(EnterSurface);
    }
}
