/*
 * Turns a direction into a smoothed velocity in units per second and passes it, scaled by
 * Time.deltaTime, to the sibling MovementController2D. UpdateMovement is the whole per-frame step
 * and must be called once per frame from outside or by a subclass; it reads the collision flags
 * left by the previous Move. JumpStart and JumpEnd only set a state that the next UpdateMovement
 * consumes. SetVelocity and AddVelocity values last for exactly one call.
 */
using UnityEngine;

[RequireComponent(typeof(Collider2D))]
[RequireComponent(typeof(MovementController2D))]
public class MovementOperator : MonoBehaviour
{
    [Header("General")]
    public float moveSpeed = 6;
    public float gravityScale = 1;

    [Header("Jump")]
    public float maxJumpHeight = 2;
    public float minJumpHeight = 1;
    public float timeToJumpApex = .4f;

    [Header("Slides")]
    public float slopeSpeedFactor = 10f;

    [Header("Limits")]
    public float upwardSpeedLimit = 1f;
    public float downwardSpeedLimit = 10f;

    [Header("Offset")]
    public float upwardDampingOffset = 1f;
    public float downwardDampingOffset = 1f;

    [Header("Transaction speed")]
    public float upwardLerpValue = 0.1f;
    public float downwardLerpValue = 0.3f;

    private float _gravity = -20;
    private float _defaultGravity = -20;

    private float maxJumpVelocity = 8;
    private float minJumpVelocity;

    private MovementController2D _controller;
    private Collider2D _collider;

    private const float _damping = 1.0f;
    private float velocityXSmoothing;
    private float _currentSpeed;
    private float _targetVelocityX;

    private const float accelerationTimeAirborne = 0.2f;
    private const float accelerationTimeGrounded = 0.1f;

    /// <summary>
    /// Kept between calls: the slope branches overwrite it, and flat ground leaves the last value
    /// in place.
    /// </summary>
    private float _lerpValue = 0.1f;

    private JumpState _jumpState = JumpState.Empty;

    private enum JumpState
    {
        Empty,
        Start,
        Progress,
        End
    }

    private Vector2 _externalVelocity = Vector2.zero;
    private Vector2 _additiveVelocity = Vector2.zero;
    private Vector2 velocity;
    private float _targetSpeed;

    private void Start()
    {
        Init();
    }

    /// <summary>
    /// Must run before UpdateMovement, which relies on _controller and _collider.
    /// </summary>
    public void Init()
    {
        _controller = GetComponent<MovementController2D>();
        _collider = GetComponent<Collider2D>();

        _controller.Init(_collider.bounds);

        _gravity *= gravityScale;
        _defaultGravity = _gravity;
    }

    private void Update()
    {

    }

    public void SetVelocity(Vector2 externalVelocity)
    {
        _externalVelocity = externalVelocity;
    }

    public void AddVelocity(Vector2 externalVelocity)
    {
        // A second call before the next UpdateMovement replaces the first rather than summing.
        _additiveVelocity = externalVelocity;
    }

    public void UpdateMovement(Vector2 direction)
    {
        _targetSpeed = moveSpeed;

        // Touching a floor or ceiling cancels vertical speed, so gravity does not build up while
        // standing and a head bump ends the rise.
        if (_controller.GetCollisionInfo.above || _controller.GetCollisionInfo.below)
        {
            velocity.y = 0;
        }

        ProcessJump(maxJumpHeight, ref velocity.y);

        if (velocity.y <= 0)
        {
            _gravity = _defaultGravity;
        }

        Vector2 input = direction;

        ProcessSlopes(_damping, ref _targetSpeed, ref _lerpValue);

        // Overrides both components, but smoothing and gravity are still applied on top below.
        if (_externalVelocity != Vector2.zero)
        {
            velocity.x = _externalVelocity.x;
            velocity.y = _externalVelocity.y;
        }

        if (_additiveVelocity != Vector2.zero)
        {
            velocity += _additiveVelocity;
        }

        // Speed eases toward the target by _lerpValue each call, then is held between
        // upwardSpeedLimit and downwardSpeedLimit (1 and 10 by default).
        _currentSpeed = Mathf.Lerp(_currentSpeed, _targetSpeed, _lerpValue);
        _currentSpeed = Mathf.Clamp(_currentSpeed, upwardSpeedLimit, downwardSpeedLimit);

        _targetVelocityX = input.x * _currentSpeed;
        // Acceleration time follows the previous Move's below flag: 0.1 s grounded, 0.2 s
        // airborne.
        velocity.x = Mathf.SmoothDamp(velocity.x, _targetVelocityX, ref velocityXSmoothing, _controller.GetCollisionInfo.below ? accelerationTimeGrounded : accelerationTimeAirborne);
        velocity.y += _gravity * Time.deltaTime;

        _controller.Move(velocity * Time.deltaTime, _collider.bounds);

        _externalVelocity = Vector2.zero;
        _additiveVelocity = Vector2.zero;
    }

    private void ProcessSlopes(float damping, ref float targetSpeed, ref float lerpValue)
    {
        if (_controller.GetCollisionInfo.climbingSlope)
        {
            // On a 30° slope with slopeSpeedFactor 10, sin(3°) ≈ 0.052, so the target becomes
            // about 0.948 × the current speed uphill and 1.052 × downhill. The damping parameter
            // is a value copy, so _damping is untouched.
            float dampingToUpwardSlope = Mathf.Sin((_controller.GetCollisionInfo.slopeAngle / slopeSpeedFactor) * Mathf.Deg2Rad);
            damping = (upwardDampingOffset - dampingToUpwardSlope);
            targetSpeed = _currentSpeed * damping;
            lerpValue = upwardLerpValue;
        }
        else if (_controller.GetCollisionInfo.descendingSlope)
        {
            float dampingToDownwardSlope = Mathf.Sin((_controller.GetCollisionInfo.slopeAngle / slopeSpeedFactor) * Mathf.Deg2Rad);
            damping = (downwardDampingOffset + dampingToDownwardSlope);
            targetSpeed = _currentSpeed * damping;
            lerpValue = downwardLerpValue;
        }
    }

    private void ProcessJump(float jumpHeightInput, ref float verticalVelocity)
    {
        if (_jumpState == JumpState.Start)
        {
            // With maxJumpHeight 2 and timeToJumpApex 0.4, gravity is -4 / 0.16 = -25, the launch
            // speed is 25 × 0.4 = 10 and the minimum is √(2 × 25 × 1) ≈ 7.07.
            _gravity = -(2f * jumpHeightInput) / Mathf.Pow(timeToJumpApex, 2);
            minJumpVelocity = Mathf.Sqrt(2 * Mathf.Abs(_gravity * minJumpHeight));
            maxJumpVelocity = (Mathf.Abs(_gravity) * timeToJumpApex);
            verticalVelocity = maxJumpVelocity;
            _jumpState = JumpState.Progress;
        }

        if (_jumpState == JumpState.End)
        {
            // An early release caps the rise at minJumpVelocity; a release when already slower
            // leaves the velocity alone.
            if (velocity.y > minJumpVelocity)
            {
                verticalVelocity = minJumpVelocity;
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
}
