/*
 * Keeps the player standing still with the gun put away until something moves it on. An
 * interaction signal or a direct SwitchState call leads to PushOffState. The player's durability
 * running out or the camera's out-of-view event leads to DeathState, and each exit goes through
 * Dispose first.
 */
using UnityEngine;
using PlayerLogic;
using DataTransfer;

public class IdleState : PlayerState
{

    public IdleState(Player player, AvatarAnimationManager animationManager)
    {
        _player = player;

        _animationManager = animationManager;
        _animationManager.Idle();
        _animationManager.UnequipGun();

        _animationManager.Idle();

        _state = this;

        _pb = player.GetComponent<CustomPlatformerBody>();
        _pb.SetConstantSpeed(0);

        _player.gameObject.GetComponent<DamageListener>().DurabilityEmptyEvent += OnDeath;
        // Both the durability event and the camera's out-of-view event route to OnDeath, so
        // leaving the camera view is treated the same as dying.
        Camera.main.GetComponent<CameraBehaviour>().OutOfViewEvent += OnDeath;
        DataRouter.SubscribeTo(DataType.PlayerInterract, OnInterract);
    }

    public override void Initialize()
    {

    }

    private void OnDeath()
    {
        Dispose();
        _state = new DeathState(_player.transform);
    }

    private void OnInterract()
    {
        // The router can carry false for this data type, and only a true value starts the
        // push-off.
        if (DataRouter.GetData<bool>(DataType.PlayerInterract))
        {
            Dispose();
            _state = new PushOffState(_player);
        }
    }

    public override void SwitchState()
    {
        Dispose();
        _state = new PushOffState(_player);
    }

    public override PlayerState UpdateState(Player player)
    {
        return _state;
    }

    protected override void Dispose()
    {
        _player.gameObject.GetComponent<DamageListener>().DurabilityEmptyEvent -= OnDeath;
        Camera.main.GetComponent<CameraBehaviour>().OutOfViewEvent -= OnDeath;

        _player.transform.parent = null;
        _pb.Sleep(false);

        DataTransfer.DataRouter.UnsubscribeFrom(DataType.PlayerInterract, OnInterract);
    }
}
