/*
 * Moves the player in a straight line through a hook point and out the far side, then drops them
 * into free fall. Propel drives the position from a cosine of accumulated player time. UpdateState
 * uses the resulting overshootProgress both to end the move and to choose between drawing the rope
 * to the pivot or hiding it. A BlockWreck trigger, grounding, a rope break or running out of
 * durability also end the state.
 */
using UnityEngine;

public class OvershootState : PlayerLogic.ActionState
{

    /// <summary>
    /// Both defaults are replaced in the constructor, from Player.runSpeed and from the avatar's
    /// projectileSpeed.
    /// </summary>
    private float _runSpeed = 2f;
    private float _projectileSpeed = 10f;

    private Transform _pivot;
    private LineRenderer _line;
    private LineBehaviour _lineBehaviour;
    private Vector2 _startPos;
    private Vector3 _currentRopeEndPos;

    /// <summary>
    /// This is the period, in player-time seconds, of the cosine in Propel, taken from
    /// overshootSpeed. A larger value makes the whole pass slower.
    /// </summary>
    private float _speed;
    private Vector2 _jumpDirection;
    private float _jumpForce;

    private float timeAccumulation;
    /// <summary>
    /// This holds the last cosine value: 1 at the start point, 0 on the pivot and negative past it.
    /// </summary>
    private float overshootProgress;

    /// <summary>
    /// These only feed the debug rays.
    /// </summary>
    private Vector2 lastPos = Vector2.zero, currPos = Vector2.zero;

    public OvershootState(Transform playerTransform, Transform pivotTransform) : base(playerTransform.GetComponent<Player>())
    {
        _playerTransform = playerTransform;
        _player = _playerTransform.GetComponent<Player>();

        _pb = _playerTransform.GetComponent<CustomPlatformerBody>();
        _pb.SetConstantSpeed(0);
        // The body is stopped and put to sleep because Propel writes the transform position
        // directly. Disconnect wakes it with run speed.
        _pb.Sleep(true);
        _pb.GroundedEvents += OnGrounded;

        _lineBehaviour = _player.lineBehaviour;
        _lineBehaviour.OnBreakEvent += Disconnect;

        _skillsManager = _player.skillsManager;

        _skillsManager.EnableSkill<BlockDestroyer>();
        _skillsManager.EnableSkill<BlockWreck>();
        // A BlockWreck trigger only sets overshootProgress to -1, so the exit happens on the next
        // UpdateState through the threshold check.
        _skillsManager.SubscribeToTriggerBegin<BlockWreck>(Landing);

        _animationManager = _playerTransform.GetComponent<AvatarAnimationManager>();
        _animationManager.OvershootStart();
        _animationManager.AimImmediate();
        _animationManager.avatarInfo.SetDestination = pivotTransform.position;
        _startPos = _playerTransform.position;
        _pivot = pivotTransform;

        _speed = _player.overshootSpeed;
        _runSpeed = _player.runSpeed;

        _projectileSpeed = _animationManager.avatarInfo.projectileSpeed;
        _currentRopeEndPos = _animationManager.avatarInfo.projectilePlace.position;

        _playerTransform.GetComponent<DamageListener>().DurabilityEmptyEvent += OnDeath;

        Initialize();

        _state = this;
    }

    public override void Initialize()
    {
        base.Initialize(_player);
    }

    public override PlayerState UpdateState(Player player)
    {
        if (_state == this)
        {
            // Checking against -0.9 ends the pass just before the cosine's lowest point. With
            // _speed 2 the cosine is cos(pi*t), which reaches -0.9 near t = 0.86. With a start of
            // (0,0) and a pivot of (4,2), that puts the player at about (7.6, 3.8).
            if(overshootProgress <= -0.9f)
            {
                Disconnect();
                Dispose();
            }
            else
            {
                _animationManager.OvershootProgress();
                _playerTransform.position = Propel();
            }

            // Non-negative progress means the pivot has not been passed yet, so the rope and
            // projectile stay on it. Past the pivot, the gun is put away and the rope is
            // collapsed.
            if (overshootProgress >= 0)
            {
                _animationManager.AimImmediate();
                _animationManager.avatarInfo.MoveProjectile(_pivot.position);
                DrawRope();
            }
            else
            {
                _animationManager.UnequipGun();
                HideRope();
            }
        }

        return _state;
    }

    private void Landing(Collider2D collision)
    {
        overshootProgress = -1f;
    }

    private void OnGrounded(bool value)
    {
        // Only a true grounded report ends the move, and it disconnects at once instead of waiting
        // for the threshold check.
        if (value)
        {
            overshootProgress = -1f;
            Disconnect();
        }
    }

    private void OnDeath()
    {
        Dispose();
        _state = new DeathState(_playerTransform);
    }

    private Vector2 Propel()
    {
        lastPos = currPos;
        timeAccumulation += TimeManager.DeltaTime(TimeChannelType.Player);

        // At t = 0 the cosine is 1 and the lines below return _startPos. At a quarter period it is
        // 0, placing the player on the pivot. At half a period it is -1, which is the start point
        // mirrored across the pivot.
        overshootProgress = Mathf.Cos((2 * Mathf.PI / _speed) * timeAccumulation);

        var x = _pivot.position.x + ((_startPos.x - _pivot.position.x) * overshootProgress);
        var y = _pivot.position.y + ((_startPos.y - _pivot.position.y) * overshootProgress);

        currPos = new Vector3(x, y, 0f);

        Debug.DrawRay(lastPos, currPos - lastPos, Color.gray, 10f);

        return currPos;
    }

    private void Disconnect()
    {
        _pb.Sleep(false);
        _pb.SetConstantSpeed(_runSpeed);
        // The Unhook message is sent with DontRequireReceiver, so a pivot object without that
        // method raises no error.
        _pivot.SendMessage("Unhook", SendMessageOptions.DontRequireReceiver);

        _animationManager.avatarInfo.DespawnProjectile();

        Dispose();
        _state = new FreeFallState(_playerTransform);

        Debug.DrawRay(lastPos, (currPos - lastPos) * 7f, Color.red, 30f);
    }

    private void DrawRope()
    {
        // Each frame the rope end covers a fraction of the remaining distance, for example 20%
        // with deltaTime 0.02 and projectileSpeed 10. It uses Unity's frame delta, not the player
        // time channel that Propel uses.
        _currentRopeEndPos = Vector3.Lerp(_currentRopeEndPos,
                                          _pivot.position,
                                          Time.deltaTime * _projectileSpeed);

        _lineBehaviour.SetPositions(_animationManager.avatarInfo.ropePlace.position, _currentRopeEndPos);
    }

    private void HideRope()
    {
        _lineBehaviour.SetPositions(_animationManager.avatarInfo.ropePlace.position, _animationManager.avatarInfo.ropePlace.position);
    }

    public override void SwitchState()
    {
        base.SwitchState();
    }

    protected override void Dispose()
    {
        base.Dispose();

        _skillsManager.UnsubscribeFromTriggerBegin<BlockWreck>(Landing);

        _lineBehaviour.OnBreakEvent -= Disconnect;
        _pb.GroundedEvents -= OnGrounded;
        _playerTransform.GetComponent<DamageListener>().DurabilityEmptyEvent -= OnDeath;
        HideRope();
        // Follow mode hands the left arm bone back to the Spine skeleton's animation.
        _animationManager.leftArm.GetComponent<Spine.Unity.SkeletonUtilityBone>().mode = Spine.Unity.SkeletonUtilityBone.Mode.Follow;
        _skillsManager.DisableSkill<BlockDestroyer>();
        _skillsManager.DisableSkill<BlockWreck>();
        _animationManager.OvershootEnd();
    }

    private void OnInterract()
    {
        if (DataTransfer.DataRouter.GetData<bool>(DataTransfer.DataType.PlayerInterract))
        {
            DataTransfer.DataRouter.UnsubscribeFrom(DataTransfer.DataType.PlayerInterract, OnInterract);
            _pivot.SendMessage("Unhook", SendMessageOptions.DontRequireReceiver);
            Disconnect();
            _state = new FreeFallState(_playerTransform);
        }
    }
}
