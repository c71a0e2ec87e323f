/*
 * Holds the player still until the durability-empty event fires. The constructor calls
 * Mobilize(false) and subscribes OnDeath, and until that event fires UpdateState keeps returning
 * this instance.
 */
using UnityEngine;
using DataTransfer;

public class CalmState : PlayerState, IDataObserver
{
    public CalmState(Player player)
    {
        _player = player;
        _animationManager = player.AnimationManager;
        _playerTransform = player.transform;

        _player.Mobilize(false);
        _player.DamageListener.DurabilityEmptyEvent += OnDeath;
        _state = this;
    }

    public override void Initialize()
    {
        base.Initialize();
    }

    protected virtual void OnInterract()
    {

    }

    public override PlayerState UpdateState(Player player)
    {
        return _state;
    }

    void OnDeath()
    {
        // Dispose runs before the swap, so the OnDeath handler is removed and Mobilize(true)
        // undoes the entry call before DeathState takes over.
        Dispose();
        _state = new DeathState(_playerTransform);
    }

    protected override void Dispose()
    {
        _player.Mobilize(true);
        _player.DamageListener.DurabilityEmptyEvent -= OnDeath;
    }
}
