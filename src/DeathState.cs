/*
 * Plays the player's death sequence. The constructor disables the player, plays a hit sound, stops
 * the body, starts the death animation, spawns a pooled death effect at the player's position and
 * starts a one-second timer. This class never reassigns _state, so UpdateState keeps returning
 * this instance and only ticks the timer. When the timer expires, Player.Death is called.
 */
using UnityEngine;
using PathologicalGames;

public class DeathState : PlayerState
{
    private CustomPrefabCollection _deathEffects;
    private Timer _deathTimer;

    public DeathState(Transform playerTransform)
    {
        _playerTransform = playerTransform;

        _playerTransform.GetComponent<Player>().Disable();

        _playerTransform.GetComponent<Player>().sound.Play<BodySounds>(PlaylistType.Hit);

        _deathEffects = playerTransform.GetComponent<Player>().effects;

        _pb = _playerTransform.GetComponent<CustomPlatformerBody>();
        _pb.SetConstantSpeed(0);

        _animationManager = _playerTransform.GetComponent<AvatarAnimationManager>();
        _animationManager.Death();

        _deathTimer = new Timer();
        _deathTimer.SetTimeLimit = 1f;
        // The timer advances only through TryTick in UpdateState, so Player.Death can fire only
        // while this state is being updated.
        _deathTimer.onTimeUp += Death;
        _deathTimer.StartTimer();

        var effect = _deathEffects.GetItem<GameObject>(CustomItemType.DeathEffect);
        PoolManager.Pools[PoolName.VISUAL_EFFECTS].Spawn(effect.transform, playerTransform.position, Quaternion.identity);

        _state = this;
    }

    public override void Initialize()
    {
        base.Initialize();
    }

    private void Death()
    {
        _playerTransform.GetComponent<Player>().Death();
    }

    public override PlayerState UpdateState(Player player)
    {
        _deathTimer.TryTick();
        return _state;
    }

    public override void SwitchState()
    {
        base.SwitchState();
    }

    protected override void Dispose()
    {

    }
}
