/*
 * Drives one NPC through a state machine: Initialize caches its movement, animation and damage
 * components, hooks death onto the damage listener and starts in a preload state, and then each
 * Update swaps the current state for the one UpdateState returns. Death plays a destroy sound,
 * spawns a pooled effect and raises DeathEvent. Entering a trigger on the player layer raises
 * TouchPlayerEvent. Initialize must run before the first Update, either from Awake through
 * autoinit or from outside, and Dispose undoes its subscription.
 */
using UnityEngine;

/// <summary>
/// Unity adds these two components when this one is added, so Initialize can rely on finding them;
/// MovementOperator is not required and may be null.
/// </summary>
[RequireComponent(typeof(NPCAnimationManager))]
[RequireComponent(typeof(DamageListener))]
public class NPCBehaviour : MonoBehaviour
{
    #region Public Vars
    //---------------------------------------------------------------------------------------
    public Player target;
    public float sightRange;
    public bool autoinit;
    public bool dynamicSightDirection;
    public HorizontalSide defaultSightDirection;
    public SkillsManager skillManager;
    public GameObject deathVFX;
    public SoundManager soundManager;

    //Npc states
    [Header("Patrol")]
    public float patrolRange = 1f;
      public Transform patrolPoint;
    public float idleDelay = 1f;
    public bool autoTurn = true;

    [Header("Attack")]
    public GameObject projectile;
    public Transform projectileSpawnPoint;
    public float projectileSpeed = 3f;
    public float attackDelay = 1f;
    public float spawnRecoil = 1f;
    public float attackDuration = 1f;
    public bool sniping;
    public WarningSignAnimationManager warningSign;
    public Vector2 warningOffset;

    [BehaviourType]
    [Header("States")]
    public string actionStateType;

    [BehaviourType]
    public string calmStateType;
    
    [Header("Debug")]
    public TextMesh stateCaption;

    #endregion

    #region Private Vars
    //---------------------------------------------------------------------------------------
    protected NPCLogic.NPCState _state;
    protected NPCLogic.ActionState _actionState;
    private MovementOperator _movementOperator;
    private NPCAnimationManager _animationManager;
    private DamageListener _damageListener;

    public delegate void DeathDelegate(NPCBehaviour sender);
    public event DeathDelegate DeathEvent;

    public delegate void TouchPlayerDelegate(Collider2D collider);
    public event TouchPlayerDelegate TouchPlayerEvent;
    #endregion

    #region Unity Event Methods
    //----------------------------------------------------------------------------------------

    void Awake()
    {
        // Without autoinit, another script has to call Initialize before the first Update, because
        // Update calls into _state, which is only set there.
        if (autoinit)
            Initialize();
    }

    public void Initialize()
    {
        _movementOperator = GetComponent<MovementOperator>();
        _animationManager = GetComponent<NPCAnimationManager>();
        _damageListener = GetComponent<DamageListener>();

        // Each call adds another OnDead handler and Dispose removes one, so calling Initialize
        // twice without Dispose makes death fire twice.
        _damageListener.DurabilityEmptyEvent += OnDead;

        _damageListener.durability = 1f;

        _state = new NPCLogic.PreloadState(this);
    }

    void Update()
    {
        // The state object returns its successor, which may be itself; a result that is not an
        // NPCState becomes null through the as cast.
        _state = _state.UpdateState() as NPCLogic.NPCState;
    }
    #endregion

    #region Custom Public Methods
    //------------------------------------------------------------------------------------------

    void OnDead()
    {
        PlaySound(PlaylistType.Destroy, true);
        SpawnVFX();
        SendDeathEvent();
    }

    void SendDeathEvent()
    {
        if (DeathEvent != null)
        {
            DeathEvent(this);
        }
    }

    protected void SpawnVFX()
    {
        if (deathVFX != null)
        {
            GameObject vfx = PathologicalGames.PoolManager.Pools[PoolName.VISUAL_EFFECTS].Spawn(deathVFX.transform).gameObject;
            // Places the effect at the NPC's x and y but on z 0, whatever the NPC's own depth.
            vfx.transform.position = new Vector3(transform.position.x, transform.position.y, 0);
        }
    }

    public void PlaySound(PlaylistType type, bool oneShot = false)
    {
        if (soundManager != null)
        {
            soundManager.Play(type, oneShot);
        }
    }

    private void OnTouchPlayer(Collider2D collider)
    {
        if (TouchPlayerEvent != null)
        {
            TouchPlayerEvent(collider);
        }
    }

    #endregion

    #region Getters And Setters
    //-------------------------------------------------------------------------------------------
    public MovementOperator GetMovementOperator
    {
        get
        {
            return _movementOperator;
        }
    }

    public MovementController2D GetMovementController
    {
        get
        {
            // Looked up on every read rather than cached in Initialize.
            return GetComponent<MovementController2D>();
        }
    }

    public NPCAnimationManager AnimationManager
    {
        get
        {
            return _animationManager;
        }
    }

    void OnTriggerEnter2D(Collider2D collider)
    {
        // The layer index is looked up by name each time a trigger is entered.
        if (collider.gameObject.layer == LayerMask.NameToLayer(PhysicalLayers.PLAYER))
        {
            OnTouchPlayer(collider);
            Debug.Log("Hit player");
        }
    }

    public string ShowCurrentState
    {
        set
        {
            // Write-only: the caption changes only when a TextMesh is assigned, so the debug
            // display is optional.
            if (stateCaption)
                stateCaption.text = value;
        }
    }

    public void Dispose()
    {
        // Dispose needs Initialize to have run, since both _state and the subscription come from
        // it.
        _state.Dispose();
        GetComponent<DamageListener>().DurabilityEmptyEvent -= OnDead;
    }
    #endregion
}
