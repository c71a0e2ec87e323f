/*
 * Hangs the player from an anchor and swings them as a harmonic pendulum in the anchor's local
 * space. The constructor parents the player to the anchor, freezes the body, seeds the pendulum
 * from the player's local offset with the pivot at the local origin, and starts a hang timer. Each
 * update ticks the timer, moves the player, rotates the arm, plays swing sounds and draws the
 * rope. The anchor's hold-end event, a rope break, the hang timer or an interaction all end
 * through Disconnect in FreeFallState, and death ends in DeathState.
 */
using OscillatoryPhysics;
using UnityEngine;
using DataTransfer;

public class SwingState : PlayerLogic.ActionState
{
    #region FIELDS

    /// <summary>
    /// These defaults are overwritten in the constructor: most from matching Player fields, and
    /// _projectileSpeed from the avatar info.
    /// </summary>
    private float _hangTimeLimit = 30f, _swingSpeed = 2f,
                  _recalculationSpeed = 1f, _limitAngle = 45f, _projectileSpeed = 10f;

    private readonly Timer _hangTimer;
    private Transform _pivotTransform;

    private HarmonicPendulum _pendulum;

    private readonly AnchorBehaviour _anchor;
    private readonly LineBehaviour _lineBehaviour;

    private Vector3 _currentRopeEndPos;

    /// <summary>
    /// This makes each swing sound play once when the velocity crosses 1, not every frame.
    /// </summary>
    private PlaylistType _lastSwingSound;

    #endregion

    #region CONSTRUCTORS

    public SwingState(Transform playerTransform, AnchorBehaviour anchor) : base(playerTransform.GetComponent<Player>())
    {
        _playerTransform = playerTransform;
        // Parenting has to come before the pendulum is seeded, because the pendulum reads
        // localPosition relative to the anchor and puts the pivot at Vector3.zero.
        _playerTransform.parent = anchor.transform;
        _player = _playerTransform.GetComponent<Player>();

        _pivotTransform = anchor.GetConnectPoint;
        _anchor = anchor;

        _anchor.HoldEndEvent += Disconnect;

        _pb = _playerTransform.GetComponent<CustomPlatformerBody>();
        _pb.SetConstantSpeed(0);
        _pb.Sleep(true);

        _limitAngle = _player.limitAngle;
        _swingSpeed = _player.swingSpeed;
        _recalculationSpeed = _player.recalculationSpeed;
        _hangTimeLimit = _player.hangTimeLimit;

        _lineBehaviour = _player.lineBehaviour;
        _lineBehaviour.OnBreakEvent += Disconnect;

        _currentRopeEndPos = _animationManager.avatarInfo.projectilePlace.position;

        _pendulum = new HarmonicPendulum(_limitAngle);
        _pendulum.SetPendulumPosition(_playerTransform.localPosition);
        _pendulum.SetPivotPosition(Vector3.zero);

        _pendulum.speed = _swingSpeed;
        _pendulum.recalculationSpeed = _recalculationSpeed;

        _pendulum.CalculateInputValues(); //Первоначальный рассчет для повышения производительности

        _hangTimer = new Timer();
        _hangTimer.SetTimeLimit = _hangTimeLimit;

        // When the hang time runs out, the player drops exactly as with any other disconnect.
        _hangTimer.onTimeUp += Disconnect;
        _hangTimer.StartTimer();

        _animationManager = _playerTransform.GetComponent<AvatarAnimationManager>();
        _animationManager.SwingStart();
        _animationManager.EquipGun();

        _projectileSpeed = _animationManager.avatarInfo.projectileSpeed;
        _animationManager.avatarInfo.SetDestination = _anchor.transform.position;

        _playerTransform.GetComponent<DamageListener>().DurabilityEmptyEvent += OnDeath;

        DataRouter.SubscribeTo(DataType.PlayerInterract, OnInterract);

        Initialize();
        
        _state = this;
    }

    #endregion

    #region METHODS

    public override void Initialize()
    {
        base.Initialize(_player);
    }

    private void OnInterract()
    {
        if (DataRouter.GetData<bool>(DataType.PlayerInterract))
        {
            // Disconnect runs first so the body is awake and at run speed when JumpStart is
            // called.
            Disconnect();
            Jump();
        }
    }

    private void OnDeath()
    {
        Dispose();
        _state = new DeathState(_playerTransform);
    }

    private void Jump()
    {
        _pb.JumpStart();
    }
    
    private void DrawRope()
    {
        _currentRopeEndPos = Vector3.Lerp(_currentRopeEndPos,
                                          _pivotTransform.position,
                                          Time.deltaTime * _projectileSpeed);

        _lineBehaviour.SetPositions(_animationManager.avatarInfo.ropePlace.position, _currentRopeEndPos);
    }

    private void HideRope()
    {
        _lineBehaviour.SetPositions(_animationManager.avatarInfo.ropePlace.position, _animationManager.avatarInfo.ropePlace.position);
    }
    
    private void Disconnect()
    {
        _anchor.Unhook();
        _pivotTransform = _playerTransform;
        _pendulum.Dispose();

        _animationManager.avatarInfo.DespawnProjectile();

        Dispose();

        _state = new FreeFallState(_playerTransform);
    }

    public override PlayerState UpdateState(Player player)
    {
        if (_state == this)
        {
            // Ticking can fire Disconnect through onTimeUp. The recheck returns the new state at
            // once so the disposed pendulum and the rope are not used afterward.
            _hangTimer.TryTick();
            if (_state != this)
                return _state;
            // Move receives player-channel time, so slowing that channel slows the swing.
            _playerTransform.localPosition = _pendulum.Move(TimeManager.DeltaTime(TimeChannelType.Player));

            UpdateArm();

            _animationManager.SwingVelocity(_pendulum.GetVelocity());

            // Velocity above 1 plays SwingForward and below 1 plays SwingBack. Exactly 1 plays
            // nothing, and a repeat of the last sound is skipped.
            if ( _pendulum.GetVelocity() > 1f && _lastSwingSound != PlaylistType.SwingForward)
            {
                _player.sound.Play<ArmsSounds>(PlaylistType.SwingForward);
                _lastSwingSound = PlaylistType.SwingForward;
            }
            else if ( _pendulum.GetVelocity() < 1f && _lastSwingSound != PlaylistType.SwingBack )
            {
                _player.sound.Play<ArmsSounds>(PlaylistType.SwingBack);
                _lastSwingSound = PlaylistType.SwingBack;
            }

            DrawRope();

            _animationManager.avatarInfo.MoveProjectile(_anchor.transform.position);
        }

        return _state;
    }

    private void UpdateArm()
    {
        // The target vector is always straight up (0,1), because newUp lies one unit below the
        // pivot. With the arm directly below the pivot, the angle is 0 and the rotation is 90
        // degrees. The sign of the pendulum acceleration picks the side.
        var start = (_pivotTransform.position - _animationManager.leftArm.position).normalized;
        var newUp = new Vector2(_pivotTransform.position.x, _pivotTransform.position.y - 1);
        var target = (new Vector2(_pivotTransform.position.x, _pivotTransform.position.y) - newUp).normalized;

        var angle = Vector2.Angle(start, target);

        
        _animationManager.EquipGun();
        _animationManager.leftArm.rotation = Quaternion.Euler(_animationManager.leftArm.rotation.eulerAngles.x,
                                                              _animationManager.leftArm.rotation.eulerAngles.y,
                                                              90f + (angle * Mathf.Sign(_pendulum.GetAcceleration())));
    }

    public override void SwitchState()
    {
        base.SwitchState();
    }

    protected override void Dispose()
    {
        base.Dispose();

        _pb.Sleep(false);
        _pb.SetConstantSpeed(_player.runSpeed);

        _animationManager.SwingEnd();
        // Follow mode hands the arm bone back to the Spine skeleton after UpdateArm set its
        // rotation directly each frame.
        _animationManager.leftArm.GetComponent<Spine.Unity.SkeletonUtilityBone>().mode = Spine.Unity.SkeletonUtilityBone.Mode.Follow;

        DataRouter.UnsubscribeFrom(DataType.PlayerInterract, OnInterract);

        HideRope();

        _hangTimer.Reset();

        _lineBehaviour.OnBreakEvent -= Disconnect;
        _anchor.HoldEndEvent -= Disconnect;
        _hangTimer.onTimeUp -= Disconnect;

        _playerTransform.GetComponent<DamageListener>().DurabilityEmptyEvent -= OnDeath;

        // Unparenting comes last, so the player leaves the anchor's space only after every handler
        // is removed.
        _playerTransform.parent = null;
    }

    #endregion
}
