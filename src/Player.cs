/*
 * Holds the player's tuning values and wires the components that act on them: Initialize records
 * base speeds, caches the animation manager, platformer body and damage listener, and installs an
 * InitializeState. From then on FixedUpdate hands control to the current PlayerState, replacing it
 * with whatever UpdateState returns, while Update only advances the post-hit immunity timer. Hits
 * arrive from the damage listener and trigger blinking, temporary immunity, a sound and a router
 * message; the speed boost arrives from the data router and is computed from the recorded base
 * values. Reset restores those base values before calling Initialize again, so the next Initialize
 * records unboosted speeds.
 */
using UnityEngine;
using System;
using OscillatoryPhysics;
using PathologicalGames;
using PlayerLogic;

/// <summary>
/// Main script to controll player avatar from any point of view
/// It can activate AVATAR animations. Have jump&move commands, that can handle player's choice of behaviour, etc
/// </summary>
public class Player : MonoBehaviour
{
    #region Properties
    public float runSpeed = 2;
    public float runBoostedSpeed = 4;

    [Header("General")]
    public bool autoInit = false;

    public float health = 1;
    [Range(0, 1)]
    public float debuffInfluence = 1;

    public LayerMask obstacleLayers = -1;

    public float damageImmuneTime = 2;

    public float armRange;

    /// <summary>
    /// Counts damageImmuneTime seconds after a hit; it is created in Initialize, so Update
    /// null-checks it for frames before the first Initialize.
    /// </summary>
    private Timer _immuneTimer;

    public DataTransfer.DataType trait;

    public DataTransfer.DataType secondaryTrait;

    public Transform damageVFX;

	public SoundManager sound; 

	public TextMesh nameLabel;

    /// <summary>
    /// Run speed captured at Initialize; SpeedBoost, SpeedPenalty, Mobilize and Reset each set
    /// runSpeed from this value rather than from the current speed, so boosts don't compound.
    /// </summary>
    private float _defaultRunSpeed;

    [Header("Avatar")]
    public GameObject avatar;

	public GameObject avatarPrefab;

	public Transform avatarPlacePoint;

    private bool _mobilized;

    private AvatarAnimationManager _animationManager;

    private DamageListener _damageListener;

    [Header("Rope")]
    public LineRenderer line;

    public LineBehaviour lineBehaviour;

    public LineRendererDottedLine aimLine;

    public float minRopeLength = 1;

    public float ropeExtends;

    public float maxRopeLength;

    public LayerMask ropeObstacleLayers = -1;

    public float swingSpeed = 3;

    public float limitAngle = 100;

    [Header("Swing")]
    public float hangTimeLimit;

    public float fallTimeLimit;

    [Space]
    public CustomPrefabCollection effects;

    public SkillsManager skillsManager;

    [Header("Overshoot")]
    public float overshootSpeed = 1;

    public float overshootDisconnectForce = 30;

    public float recalculationSpeed = 1;

    public float overshootBoostedSpeed = 0.5f;

    public float overshootBoostedForce = 10;

    #endregion

    #region Events
    public delegate void DeathDelegate();
    public event DeathDelegate DeathEvent;

    public delegate void PowerUpDelegate();
    public event PowerUpDelegate PowerUpEvent;

    public event DeathDelegate HitEvent;

    public delegate void TouchDelegate(Collision2D sender);
    public event TouchDelegate TouchEvent;
    #endregion

    /// <summary>
    /// Last collider that began touching the player; only OnCollisionEnter2D writes it and nothing
    /// in this class clears it, so it can name an object no longer in contact.
    /// </summary>
    private Collider2D _touchingCollider;

    #region State

    public PlayerState state { get; private set; }

    #endregion

    private CustomPlatformerBody _physicalBody;

    /// <summary>
    /// Distance from the player to the world point 90% across the bottom edge of the main camera's
    /// view, measured once in Initialize; ActionState uses it as the forward scan radius for traps.
    /// </summary>
    private float _attackDistance;

    #region IA

    public PlayerIA agent { get; private set; }

    #endregion

    public void Initialize()
    {
        _defaultRunSpeed = runSpeed;
        _defaultOvershootSpeed = overshootSpeed;
        _defaultOvershootForce = overshootDisconnectForce;

        _animationManager = GetComponent<AvatarAnimationManager>();
        _physicalBody = GetComponent<CustomPlatformerBody>();
        _damageListener = GetComponent<DamageListener>();
        _damageListener.enabled = true;
        // Removing before adding keeps a single OnHit subscription even though Reset calls
        // Initialize again.
        _damageListener.DurabilityHitEvent -= OnHit;
        _damageListener.DurabilityHitEvent += OnHit;
        _damageListener.immune = false;
        // Durability is copied from health only here, so a value written through SetHealth takes
        // effect at the next Initialize or Reset.
        _damageListener.durability = health;

        _immuneTimer = new Timer();
        _immuneTimer.SetTimeLimit = damageImmuneTime;

        _animationManager.blinkPeriod = damageImmuneTime;

        Vector3 viewPort = Camera.main.ViewportToWorldPoint(new Vector3(0.9f, 0, 0));
        _attackDistance = Vector3.Distance(viewPort, transform.position);

        // FixedUpdate calls UpdateState on this object, so Initialize must run before the first
        // physics step or state is null.
        state = new InitializeState(this);

        StartListenPowerUps();
    }

    /// <summary>
    /// Starts the immunity window; the -=/+= pair keeps ImmuneEnd from being attached twice across
    /// repeated hits.
    /// </summary>
    void ImmuneStart()
    {
        _immuneTimer.StartTimer();
        _immuneTimer.onTimeUp -= ImmuneEnd;
        _immuneTimer.onTimeUp += ImmuneEnd;
        _damageListener.immune = true;
    }

    /// <summary>
    /// Runs when the immunity timer raises onTimeUp; resetting the timer lets the next hit start a
    /// fresh window.
    /// </summary>
    void ImmuneEnd()
    {
        _immuneTimer.Reset();
        _damageListener.immune = false;
    }

    public void StartListenPowerUps()
    {
        DataTransfer.DataRouter.UnsubscribeFrom(DataTransfer.DataType.PrimalHunterActivate, SpeedBoost);
        DataTransfer.DataRouter.SubscribeTo(DataTransfer.DataType.PrimalHunterActivate, SpeedBoost);
    }

    private void Update()
    {
        if(_immuneTimer != null)
        {
            _immuneTimer.TryTick();
        }
    }

    private bool _updatedPower;

    private float _defaultOvershootSpeed;

    private float _defaultOvershootForce;

    /// <summary>
    /// Router callback for PrimalHunterActivate. Each speed is base plus boost times the sent
    /// coefficient, e.g. with the inspector defaults and coeff 0.5: runSpeed 2 + 4 × 0.5 = 4,
    /// overshootSpeed 1 + 0.5 × 0.5 = 1.25, disconnect force 30 + 10 × 0.5 = 35; a coefficient of 0
    /// returns all three to base.
    /// </summary>
    void SpeedBoost()
    {
        float coeff = DataTransfer.DataRouter.GetData<float>(DataTransfer.DataType.PrimalHunterActivate);

        runSpeed = _defaultRunSpeed + runBoostedSpeed * coeff;
        overshootSpeed = _defaultOvershootSpeed + overshootBoostedSpeed * coeff;
        overshootDisconnectForce = _defaultOvershootForce + overshootBoostedForce * coeff;

        PowerChanged();
    }

    /// <summary>
    /// Scales runSpeed by a power value, with _updatedPower remembering across calls which branch
    /// ran. From base speed 2 with _updatedPower false, power 0.4 and debuffInfluence 1, the second
    /// branch gives 2 × (1 − 0.4) = 1.2; the third and fourth branches are reached only when
    /// _updatedPower is false and runSpeed is already off base, and with power 1 the fourth
    /// restores 2 × 1 = 2.
    /// </summary>
    void SpeedPenalty(float power)
    {
        if (_updatedPower && _defaultRunSpeed == _defaultRunSpeed * (power)) // Powerup is missed. Skip below cases
        {
            _updatedPower = false; // Must initate at each event callback. Bugs at double skilling
        }
        // Powerup
        else if (!_updatedPower && runSpeed == _defaultRunSpeed) // Could be : _updatedPower(=false) && power(=>1)
        {
            runSpeed = _defaultRunSpeed * (1 - power * debuffInfluence);
            _updatedPower = false;
            PowerChanged();
        }
        else if (!_updatedPower && _defaultRunSpeed != _defaultRunSpeed * (power)) // _runSpeed == _runSpeed * (power) final value of the when param
        {
            _updatedPower = true;
        }
        // Back to _runSpeed
        else if (!_updatedPower && runSpeed != _defaultRunSpeed) // case when can't satisfy the top if|else|if conditions but should to turn to default _runSpeed
        {
            runSpeed = _defaultRunSpeed * power;
            _updatedPower = false;
            PowerChanged();
        }
    }

    /// <summary>
    /// Raised by SpeedBoost, Mobilize and the speed-changing branches of SpeedPenalty so listeners
    /// can read the new values.
    /// </summary>
    public void PowerChanged()
    {
        if (PowerUpEvent != null)
            PowerUpEvent();
    }

    /// <summary>
    /// Delegates to the current state's SwitchState; requires Initialize to have set state.
    /// </summary>
    public void StartRun()
    {
        state.SwitchState();
    }

	void FixedUpdate()
    {
        state = state.UpdateState(this);
    }

    /// <summary>
    /// Handler for the damage listener's DurabilityHitEvent: blinks for damageImmuneTime (set as
    /// blinkPeriod in Initialize), makes the listener immune until ImmuneEnd runs, then notifies
    /// HitEvent subscribers, plays the hit sound and sends PlayerGetHit through the router.
    /// </summary>
    void OnHit()
    {
        GetComponent<AvatarAnimationManager>().StartBlink();
        ImmuneStart();
        SendHitEvent();
		sound.Play<BodySounds>(PlaylistType.Hit);
        DataTransfer.DataRouter.SendData(DataTransfer.DataType.PlayerGetHit, true);
    }

	/// <summary>
	/// Sets name of the player above its head
	/// </summary>
	/// <param name="name">Name.</param>
	public void SetLabel(string name)
	{
		nameLabel.text = name;
	}

    public void SendHitEvent()
    {
        if (HitEvent != null)
        {
            HitEvent();
        }
    }

	/// <summary>
	/// Player's death
	/// </summary>
    public void Death()
    {
        if (DeathEvent != null)
        {
            DeathEvent();
        }
    }

	public void PlaySound(PlaylistType playlistType, bool oneShot)
	{
		if(sound != null)
			sound.Play(playlistType, oneShot);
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

    private void OnCollisionEnter2D(Collision2D collision)
    {
        _touchingCollider = collision.collider;
        OnTouchCollider(collision);
    }

    void OnTouchCollider(Collision2D sender)
    {
        if(TouchEvent != null)
        {
            TouchEvent(sender);
        }
    }

    public float GetAttackDistance
    {
        get
        {
            return _attackDistance;
        }
    }

    public Collider2D GetTouchingCollider()
    {
        return _touchingCollider;
    }

    public AvatarAnimationManager AnimationManager
    {
        get
        {
            return _animationManager;
        }
    }

    public DamageListener DamageListener
    {
        get
        {
            return _damageListener;
        }
    }

    public CustomPlatformerBody GetPhysicalBody
    {
        get
        {
            return _physicalBody;
        }
    }

    /// <summary>
    /// Write-only; only the health field changes here.
    /// </summary>
    public float SetHealth
    {
        set
        {
            health = value;
        }
    }

    /// <summary>
    /// Convert.ToInt32 turns the flag into 1 or 0, so runSpeed becomes the base speed or zero,
    /// discarding any active boost; the result is pushed into the platformer body's groundSpeed.
    /// </summary>
    public void Mobilize(bool value)
    {
        runSpeed = _defaultRunSpeed * Convert.ToInt32(value);
        _physicalBody.groundSpeed = runSpeed;
        _mobilized = value;
        PowerChanged();
    }

    public bool IsMobilized
    {
        get
        {
            return _mobilized;
        }
    }

    /// <summary>
    /// Only the damage listener is switched off; Initialize enables it again.
    /// </summary>
    public void Disable()
    {
        GetComponent<DamageListener>().enabled = false;
    }

    /// <summary>
    /// Order matters: speeds are restored to their recorded bases before Initialize, which
    /// re-records runSpeed and the overshoot values as the new bases, so a boost active at reset
    /// isn't kept. The old state's DisposeExternal runs before Initialize installs a new
    /// InitializeState.
    /// </summary>
    public void Reset()
    {
        line.transform.parent = transform;
        Destroy(avatar);
        state.DisposeExternal();
        runSpeed = _defaultRunSpeed;
        overshootSpeed = _defaultOvershootSpeed;
        overshootDisconnectForce = _defaultOvershootForce;
        Initialize();
    }
}
