/*
 * Lets a stunned player fall, feeding the in-air animation from the body's vertical speed. It
 * returns to FreeRunState once ground is detected, either through the grounded event or through a
 * below collision seen during an update. If durability runs out or the player leaves the camera
 * view, it switches to DeathState.
 */
using UnityEngine;

public class StunState : PlayerLogic.ActionState
{
    public StunState(Transform playerTransform) : base (playerTransform.GetComponent<Player>())
    {
        _player = playerTransform.GetComponent<Player>();
        _playerTransform = playerTransform;

        _pb = playerTransform.GetComponent<CustomPlatformerBody>();
        // Both a true grounded event and the below-collision poll in UpdateState lead to the same
        // switch.
        _pb.GroundedEvents += OnGrounded;

        _animationManager = playerTransform.GetComponent<AvatarAnimationManager>();
        _animationManager.InAir(_pb.GetSpeedDirection().y);

        playerTransform.GetComponent<DamageListener>().DurabilityEmptyEvent += OnDeath;

        Camera.main.GetComponent<CameraBehaviour>().OutOfViewEvent += OnDeath;

        _state = this;
    }

    public override void Initialize(Player player)
    {
        base.Initialize();
    }

    private void OnGrounded(bool status)
    {
        if (status)
        {
            Dispose();
            _state = new FreeRunState(_player);
        }
    }

    private void OnDeath()
    {
        Dispose();
        _state = new DeathState(_playerTransform);
    }

    public override PlayerState UpdateState(Player player)
    {
        if (_state == this)
        {
            _animationManager.InAir(_pb.GetSpeedDirection().y);

            // Whichever check sees ground first disposes and switches. After that, OnGrounded is
            // unsubscribed and the _state check skips this block.
            if (_pb.GetCollisionInfo().below)
            {
                Dispose();
                _state = new FreeRunState(_player);
            }
        }

        return _state;
    }

    protected override void Dispose()
    {
        base.Dispose();

        _pb.GroundedEvents -= OnGrounded;
        _playerTransform.GetComponent<DamageListener>().DurabilityEmptyEvent -= OnDeath;
        Camera.main.GetComponent<CameraBehaviour>().OutOfViewEvent -= OnDeath;
    }
}
