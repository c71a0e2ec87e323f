/*
 * Runs a body forward along x at a slope-dependent ground speed, with gravity and jumps, moving it
 * each Update through a MovementController2D and timing everything with TimeManager's Player
 * channel. There is no direction input: horizontal velocity is smoothed toward the current ground
 * speed, which CalculateSlopeSpeed adjusts and bounds every frame before ProcessJump reads the
 * jump height it chose. Grounded changes from the controller are relayed through GroundedEvents,
 * and Sleep freezes the body by zeroing its velocity and skipping the move.
 */
using UnityEngine;

public class CustomPlatformerBody : MonoBehaviour
{
    public delegate void GroundedDelegates(bool status);

    public event GroundedDelegates GroundedEvents;

    //Jump
    [Header("Jump")]
    public float maxJumpHeight = 2;
    public float minJumpHeight = 1;
    public float timeToJumpApex = .4f;
    [Range(0f, 1f)]
    public float slopeJumpFactor = .5f;

    //Speed
    [Header("General")]
    public float groundSpeed;
    [Range(0f, 1f)]
    public float gravityScale;

    [Header("Slides")]
    public float slopeSpeedFactor;

    [Header("Speed limits")]
    public float upwardSpeedLimit;
    public float downwardSpeedLimit;

    [Header("Transaction speed")]
    public float upwardLerpValue;
    public float downwardLerpValue;

    [Header("Offset")]
	public float downwardDampingOffset;
	public float upwardDampingOffset;

	private MovementController2D _movementController;

	private Vector2 _velocity = Vector2.zero;
	private float _gravity = -20;

	private Vector2 _position = Vector2.zero;
	private Vector2 _oldPosition = Vector2.zero;

	private float _velocityXSmoothing;
	private float _currentGroundSpeed;
	private const float _defaultGravity = -20;

	private const float accelerationTimeAirborne = 0.2f;
	private const float accelerationTimeGrounded = 0.1f;

	private JumpState _jumpState = JumpState.Empty;

	private float _minJumpVelocity;
	private float _maxJumpVelocity;
	private float _fixedJumpHeight;
	private float _targetSpeed;
	private float _lerpValue;
	private float _lowerLimit;
	private float _upperLimit;

	private enum JumpState
	{
		Empty,
		Start,
		Progress,
		End
	}

	private Transform _body { get; set; }
	private bool _sleeping { get; set; }
	private Collider2D _collider { get; set; }

	private Vector2 _externalVelocity = Vector2.zero;

	public bool IsSleeping
	{
		get { return _sleeping; }
	}

	/// <summary>
	/// The Collider2D and MovementController2D are fetched once here and must be on this object;
	/// the GroundedEvent subscription is what feeds OnGrounded.
	/// </summary>
	private void Awake()
	{
		_body = transform;
		_collider = _body.GetComponent<Collider2D>();
		_movementController = GetComponent<MovementController2D>();
		_movementController.GroundedEvent += OnGrounded;
		_movementController.Init(_collider.bounds);
    }

    private void FixedUpdate()
    {

    }

    private void Update()
    {    

        // Sleeping clears velocities and skips Move, so the collision info and grounded status
        // stay as they were when sleep began.
        if (IsSleeping)
        {
            _externalVelocity = Vector3.zero;
            _velocity = Vector3.zero;
            return;
        }

		// _position is sampled just before Move, so GetDirection compares the pre-move positions
		// of this awake frame and the previous one.
		_oldPosition = _position;

		if (_movementController.GetCollisionInfo.above || _movementController.GetCollisionInfo.below)
		{
			_velocity.y = 0;
		}

		// Defaults are reset every frame before the slope step may change them: full jump height,
		// a target of groundSpeed, and limits from 0 to groundSpeed.
		_fixedJumpHeight = maxJumpHeight;

		_targetSpeed = groundSpeed;
		_lerpValue = accelerationTimeGrounded;

		_lowerLimit = 0;
		_upperLimit = groundSpeed;

		CalculateSlopeSpeed(ref _targetSpeed, ref _lerpValue, ref _lowerLimit, ref _upperLimit, ref _fixedJumpHeight);

		ProcessJump(_fixedJumpHeight, ref _velocity.y);

        // Once the body is not rising, gravity returns to the default scaled by gravityScale and a
        // jump still in progress is closed.
        if (_velocity.y <= 0)
        {
            _gravity = (_defaultGravity * gravityScale);
            _jumpState = JumpState.Empty;
        }

        _currentGroundSpeed = Mathf.Lerp(_currentGroundSpeed, _targetSpeed, _lerpValue);
		_currentGroundSpeed = Mathf.Clamp(_currentGroundSpeed, _lowerLimit, _upperLimit);

		if (_externalVelocity != Vector2.zero)
		{
			_velocity.x = _externalVelocity.x;
			_velocity.y = _externalVelocity.y;
		}

		// No direction factor: the target x velocity is the ground speed itself.
		_velocity.x = Mathf.SmoothDamp(_velocity.x, _currentGroundSpeed, ref _velocityXSmoothing, _movementController.GetCollisionInfo.below ? accelerationTimeGrounded : accelerationTimeAirborne);
		_velocity.y += _gravity * TimeManager.DeltaTime(TimeChannelType.Player);

		_position = transform.position;

		_movementController.Move(_velocity * TimeManager.DeltaTime(TimeChannelType.Player), _collider.bounds);

        _externalVelocity = Vector2.zero;
    }

    /// <summary>
    /// Writes its results through the ref parameters and reads _currentGroundSpeed as the base. A
    /// climb raises the lower limit to upwardSpeedLimit and a descent raises the upper limit to
    /// downwardSpeedLimit.
    /// </summary>
    private void CalculateSlopeSpeed(ref float targetSpeed, ref float lerpValue, ref float lowerLimit, ref float upperLimit, ref float fixedJumpHeight)
    {
        float damping = 1;
	
        //if a climbing detected
        if(_movementController.GetCollisionInfo.climbingSlope)
        {
            float dampingToUpwardSlope = Mathf.Sin((_movementController.GetCollisionInfo.slopeAngle / slopeSpeedFactor) * Mathf.Deg2Rad);
            damping = (upwardDampingOffset - dampingToUpwardSlope);
            targetSpeed = _currentGroundSpeed * damping;
            lerpValue = upwardLerpValue;
            // With maxJumpHeight 2 and slopeJumpFactor 0.5, this gives 2 × cos(2°) × 0.5 ≈ 0.999.
            fixedJumpHeight = fixedJumpHeight * (Mathf.Cos(fixedJumpHeight * Mathf.Deg2Rad) * slopeJumpFactor);
            lowerLimit = upwardSpeedLimit;
        }
        //if a descending detected
        else if(_movementController.GetCollisionInfo.descendingSlope)
        {
            float dampingToDownwardSlope = Mathf.Sin((_movementController.GetCollisionInfo.slopeAngle / slopeSpeedFactor) * Mathf.Deg2Rad);
            damping = (downwardDampingOffset + dampingToDownwardSlope);
            targetSpeed = _currentGroundSpeed * damping;
            lerpValue = downwardLerpValue;
            upperLimit = downwardSpeedLimit;
        }
        //if on the default ground
        else
        {
            // On flat ground the speed snaps at once: the lerp factor is 1 and _currentGroundSpeed
            // is set straight to the target.
            lerpValue = 1;
            _currentGroundSpeed = targetSpeed;
        }
    }

    public Vector2 GetDirection
    {
        // Zero when the body did not move between samples, since a zero vector normalizes to zero.
        get { return (_position - _oldPosition).normalized; }
    }

    public void SetVelocity(Vector2 externalVelocity)
    {
        _externalVelocity = externalVelocity;
    }

    protected virtual void OnGrounded(bool state)
    {
		if (GroundedEvents != null)
        {
            GroundedEvents(state);
        }
    }

    public void ProcessJump(float jumpHeightInput, ref float verticalVelocity)
    {
        if (_jumpState == JumpState.Start)
        {
            // At a time scale of 1 this equals timeToJumpApex. At 0.5 it becomes 0.4 + 0.5 × 0.4 =
            // 0.6, so with height 2 gravity stays -25 while the launch speed rises to 15.
            float timeScaledJumpApex = timeToJumpApex + (1 - TimeManager.TimeScale(TimeChannelType.Player)) * timeToJumpApex;

            _gravity = -(2f * jumpHeightInput) / Mathf.Pow(timeToJumpApex, 2);
            _minJumpVelocity = Mathf.Sqrt(2 * Mathf.Abs(_gravity * minJumpHeight));
            _maxJumpVelocity = (Mathf.Abs(_gravity) * (timeScaledJumpApex)); 
            verticalVelocity = _maxJumpVelocity;
            _jumpState = JumpState.Progress;
        }

        if (_jumpState == JumpState.End)
        {
            if (_velocity.y > _minJumpVelocity)
            {
                verticalVelocity = _minJumpVelocity;
            }

            _jumpState = JumpState.Empty;
        }
    }
    public void JumpStart()
    {
        _jumpState = JumpState.Start;
    }

    public void JumpEnd()
    {
        _jumpState = JumpState.End;
    }
    
    public float GetCurrentSpeed()
    {
        return _currentGroundSpeed;
    }

    public Vector2 GetSpeedDirection()
    {
        // Raw velocity in units per second, not normalized.
        return _velocity;
    }

    public void Sleep(bool value)
    {
        _sleeping = value;
    }

    public void SetConstantSpeed(float speed)
    {
        // Takes effect on the next Update, where it sets both the target and the upper limit.
        groundSpeed = speed;
    }

    public MovementController2D.CollisionInfo GetCollisionInfo()
    {
        return _movementController.GetCollisionInfo;
    }
}
