/*
 * Drives a rope-swinging player on Unity 2D physics: a DistanceJoint2D is the rope, and connecting
 * it to the player's own Rigidbody2D stands for a free rope. While the Jump virtual button is
 * held, FixedUpdate either jumps from rest or hooks the nearest anchor ahead, shortening the rope
 * to the current distance and letting Update ease it back toward maxRopeLength. Three timers
 * coordinate the swing: the hang timer disconnects after hangTimeLimit, the fall timer raises
 * DeathEvent two seconds after a miss or disconnect unless a new hook resets it, and the rope
 * timer resets itself. Swing speed limits can be changed at run time through the data router.
 */
using UnityEngine;
using OscillatoryPhysics;

[RequireComponent(typeof(Rigidbody2D))]
[RequireComponent(typeof(CircleCollider2D))]
[RequireComponent(typeof(DistanceJoint2D))]
public class PlayerOld : MonoBehaviour, DataTransfer.IDataObserver
{
    public float jumpForce = 300;
    public float ropeLengthSpeed = 2;
    /// <summary>
    /// Create enlarging effect of the rope
    /// </summary>
    public float ropeExtends;
    public float maxRopeLength;
    /// <summary>
    /// Player is constrained in his/her location and trying to swing at least this time
    /// otherwise player will be disconnected from the hook and start falling
    /// </summary>
    public float hangTimeLimit;
    public float minSwingSpeed;
    public float maxSwingSpeed;
    public LineRenderer line;
    public bool debug;

    private Rigidbody2D _rb;
    private DistanceJoint2D _dj;
    private Vector2 _hookedPosition;
    private Pendulum _pendulum;
    private HarmonicPendulum _harmonicPendulum;
    private Rigidbody2D _previousAnchor;
    private Timer _ropeEnlargeTimer;
    private Timer _fallTimer;
    private Timer _hangTimer;

    public delegate void DeathDelegate();
    public event DeathDelegate DeathEvent;

    public virtual void Start()
    {
        _rb = transform.GetComponent<Rigidbody2D>();
        _dj = transform.GetComponent<DistanceJoint2D>();
        _dj.distance = maxRopeLength;

        _pendulum = new Pendulum(minSwingSpeed, maxSwingSpeed);

        _ropeEnlargeTimer = new Timer();
        // This timer only ticks and resets itself; the rope lengthening in UpdateRopeEnlarge
        // doesn't depend on it.
        _ropeEnlargeTimer.onTimeUp += () => _ropeEnlargeTimer.Reset();

        _fallTimer = new Timer();
        // Falling for 2 seconds without hooking anything raises DeathEvent.
        _fallTimer.onTimeUp += Death;
        _fallTimer.SetTimeLimit = 2;

        _hangTimer = new Timer();
        _hangTimer.SetTimeLimit = hangTimeLimit;
        // Staying on one anchor for hangTimeLimit seconds drops the rope; FixedUpdate restarts
        // this timer on each new hook.
        _hangTimer.onTimeUp += Disconnect;

        // Both subscriptions are removed in OnDestroy, so a destroyed player stops receiving these
        // values.
        DataTransfer.DataRouter.SubscribeTo(DataTransfer.DataType.MinSwingSpeed, UpdateMinSwingSpeed);
        DataTransfer.DataRouter.SubscribeTo(DataTransfer.DataType.MaxSwingSpeed, UpdateMaxSwingSpeed);
    }

    void OnDestroy()
    {
        DataTransfer.DataRouter.UnsubscribeFrom(DataTransfer.DataType.MinSwingSpeed, UpdateMinSwingSpeed);
        DataTransfer.DataRouter.UnsubscribeFrom(DataTransfer.DataType.MaxSwingSpeed, UpdateMaxSwingSpeed);
    }

    public virtual void Update()
    {
        if (Input.GetKeyDown(KeyCode.LeftShift))
        {
            CalmDown();
        }

        DrawHook();

        UpdateRopeEnlarge();

        if (_fallTimer.isTicking)
        {
            _fallTimer.TryTick();
        }

        if (_hangTimer.isTicking)
        {
            _hangTimer.TryTick();
        }
    }

    void Death()
    {
        if (DeathEvent != null)
        {
            DeathEvent();
        }
    }

    /// <summary>
    /// Runs only while the Jump button is held. A body at exactly zero velocity jumps; a moving one
    /// tries to hook, and if no anchor qualifies it starts the fall timer and CalmDown zeroes its
    /// motion and frees the rope.
    /// </summary>
    public virtual void FixedUpdate()
    {
        if (VirtualInput.GetButton(VirtualInput.Button.Jump))
        {
            if (_rb.velocity != Vector2.zero)
            {
                var anchor = ScanAreaForAnchor();

                if (anchor)
                {
                    var body = anchor.GetComponent<Rigidbody2D>();

                    _fallTimer.Reset();

                    _hangTimer.Reset();
                    _hangTimer.StartTimer();

                    HookTo(body);
                    EnlargeRope(body);

                    // _previousAnchor equals _rb when the rope was free before this hook, so
                    // velocity is redirected only when switching from one anchor to another; a
                    // first hook from free flight keeps the current velocity.
                    if (_previousAnchor != _rb) // Update rope length will be at second time of each new swing, so now need to update speed
                        RedirectVelocity(body);
                }
                else
                {
                    _fallTimer.StartTimer();

                    CalmDown();
                }
            }
            else Jump();
        }
    }

    private void DrawVelocityVector()
    {
    }

    void UpdateMinSwingSpeed()
    {
        var speed = DataTransfer.DataRouter.GetData<float>(DataTransfer.DataType.MinSwingSpeed);
        _pendulum.SetMinSpeed(speed);

        minSwingSpeed = speed;
    }

    void UpdateMaxSwingSpeed()
    {
        var speed = DataTransfer.DataRouter.GetData<float>(DataTransfer.DataType.MaxSwingSpeed);
        _pendulum.SetMaxSpeed(speed);

        maxSwingSpeed = speed;
    }

    void UpdateRopeEnlarge()
    {
        if (_ropeEnlargeTimer.isTicking)
        {
            _ropeEnlargeTimer.TryTick();
        }

        // Runs every frame regardless of the timer: the joint distance closes a fraction deltaTime
        // × ropeLengthSpeed of the gap, e.g. 4 toward 10 with dt 0.02 and speed 2 gives t 0.04 and
        // 4 + 6 × 0.04 = 4.24. Lerp clamps t to 1 on long frames.
        _dj.distance = Mathf.Lerp(_dj.distance, maxRopeLength, Time.deltaTime * ropeLengthSpeed);
    }

    /// <summary>
    /// When the rope is free the joint's connected body is the player itself, so both ends coincide
    /// and the line collapses to a point.
    /// </summary>
    protected void DrawHook()
    {
        line.SetPosition(0, transform.position);
        line.SetPosition(1, _dj.connectedBody.transform.position);
    }

    #region Rope Attachment

    /// <summary>
    /// Stops all motion and frees the rope by attaching the joint to the player's own body.
    /// </summary>
    void CalmDown()
    {
        _rb.velocity = Vector2.zero;
        _rb.angularVelocity = 0;
        _dj.connectedBody = _rb;
    }

    public void Initialize()
    {
        
    }

    /// <summary>
    /// AddForce with the default force mode; with jumpForce 300 the pushed vector is (90, 240), up
    /// and to the right.
    /// </summary>
    void Jump()
    {
        _rb.AddForce(new Vector2(0.3f, 0.8f) * jumpForce);
    }

    /// <summary>
    /// Finds anchors within ropeExtends on the ANCHOR layer, bubble-sorts them nearest first, and
    /// returns the first that isn't the current anchor and lies to the right of both the player and
    /// the current anchor; returns null when none qualifies or the circle is empty.
    /// </summary>
    Collider2D ScanAreaForAnchor()
    {
        Collider2D[] anchors = Physics2D.OverlapCircleAll(
            transform.position,
            ropeExtends,
            1 << LayerMask.NameToLayer(PhysicalLayers.ANCHOR));

        // Sort by distance
        for (int i = 0; i < anchors.Length; i++)
        {
            for (int j = 0; j < anchors.Length - i - 1; j++)
            {
                if ((anchors[j].transform.position - transform.position).sqrMagnitude >
                    (anchors[j + 1].transform.position - transform.position).sqrMagnitude)
                {
                    Collider2D temp = anchors[j];
                    anchors[j] = anchors[j + 1];
                    anchors[j + 1] = temp;
                }
            }
        }

        // Select nearest hook
        for (int anchorIndex = 0; anchorIndex < anchors.Length; anchorIndex++)
        {
            var anchor = anchors[anchorIndex];

            if (anchor != _dj.connectedBody.GetComponent<Collider2D>())
            {
                if (anchor.transform.position.x > transform.position.x)
                {
                    // When the rope is free the connected body is the player, so this repeats the
                    // previous test; when hooked it rules out anchors behind the current one.
                    if (anchor.transform.position.x > _dj.connectedBody.transform.position.x)
                    {
                        return anchor;
                    }
                }
            }
        }

        return null;
    }

    /// <summary>
    /// Sends Unhook to the old body (no error if it has no receiver), remembers it for the velocity
    /// check in FixedUpdate, then connects the new body.
    /// </summary>
    public void HookTo(Rigidbody2D body)
    {
        _dj.connectedBody.SendMessage("Unhook", SendMessageOptions.DontRequireReceiver);
        _previousAnchor = _dj.connectedBody;
        _dj.connectedBody = body;
    }

    /// <summary>
    /// Hang-timer callback: releases the current anchor, frees the rope and starts the fall timer,
    /// which leads to Death unless a new hook resets it.
    /// </summary>
    void Disconnect()
    {
        _dj.connectedBody.SendMessage("Unhook", SendMessageOptions.DontRequireReceiver);
        _dj.connectedBody = _rb;
        _fallTimer.StartTimer();
    }

    ///// <summary>
    ///// Turns velocity of movement in if condition. Else the motion is inapplicable for character state
    ///// </summary>
    void RedirectVelocity(Rigidbody2D body)
    {
        // The pendulum computes the new velocity from the current velocity, the player's position
        // and the anchor's position; the result replaces the rigidbody's velocity.
        _rb.velocity = _pendulum.HookTo(_rb.velocity,
                                        transform.position,
                                        body.position);
    }

    /// <summary>
    /// Make rope longer
    /// </summary>
    void EnlargeRope(Rigidbody2D body)
    {
        // Starting from the actual distance keeps the joint from yanking the player; the timer
        // limit is the remaining slack, e.g. max 10 and distance 6 gives 4.
        _dj.distance = Vector2.Distance(transform.position, body.position);
        _ropeEnlargeTimer.SetTimeLimit = maxRopeLength - _dj.distance;
        _ropeEnlargeTimer.StartTimer();
    }

    #endregion Rope Attachment

    #region Property

    public Rigidbody2D HookedBody
    {
        get
        {
            return _dj.connectedBody;
        }
    }

    public Transform HookedTransform
    {
        get
        {
            return _dj.connectedBody.transform;
        }
    }

    public float X
    {
        get { return transform.position.x; }
    }
    public float Y
    {
        get { return transform.position.y; }
    }
    public float Z
    {
        get { return transform.position.z; }
    }

    #endregion Property

    #region Test

    public bool TestLength(Rigidbody2D body)
    {
        // True when the body lies within the current rope length; the comparison is a 3D distance
        // with the body's position taken at z 0.
        return Vector3.Distance(transform.position, body.position) <= _dj.distance ? true : false;
    }

    #endregion Test

    /// <summary>
    /// In debug mode draws a crosshair of two 200-unit lines through the player in the scene view.
    /// </summary>
    void OnDrawGizmos()
    {
        if (debug)
        {
            var start = new Vector3(transform.position.x - 100, transform.position.y, 0);
            var end = new Vector3(transform.position.x + 100, transform.position.y, 0);
            Gizmos.DrawLine(start, end);

            start = new Vector3(transform.position.x, transform.position.y - 100, 0);
            end = new Vector3(transform.position.x, transform.position.y + 100, 0);
            Gizmos.DrawLine(start, end);
        }
    }
}
