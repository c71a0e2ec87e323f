/*
 * Holds an ice block still until a trap trigger carrying this block's id has stayed active long
 * enough, then lets it fall onto whatever is below. Trigger-start and trigger-end messages from
 * DataRouter start, pause or resume a Trap-channel timer, which Update ticks. When the timer runs
 * out, Fall gives the block speed and makes its body dynamic. A contact on contactLayers while the
 * body is dynamic sends Hit, plays the destroy sound and effect, and disposes the trap. Empty
 * durability takes the same route.
 */
using UnityEngine;
using DataTransfer;
using PathologicalGames;
using TimeLogic;

[RequireComponent (typeof(Rigidbody2D))]
public class CrushingIceTrap : DestructableBehavior 
{
	#region Public Members
	public string 	id 				= "0";
	public float	force			= 10f;
	public Vector2	direction		= Vector2.down;
	/// <summary>
	/// Bit mask of layers: 1 &lt;&lt; 9 selects layer 9 only. A contact counts when bit (1 &lt;&lt;
	/// layer) of the other object is set here.
	/// </summary>
	public LayerMask	contactLayers		= 1 << 9;
	#endregion 

	#region Private Members
	private float           _speed;
	private Timer			_timer;
	private Rigidbody2D		_body;
	#endregion 
	
	#region Unity Methods

	private void Start()
	{
		Init();
	}
	#endregion 

	#region Public Methods

	public override void Init()
	{
		_body = GetComponent<Rigidbody2D>();
		_timer = new Timer(TimeChannelType.Trap);
		_timer.SetTimeLimit = destructDelay;
		_timer.onTimeUp += Fall;

		_damageListener = GetComponent<DamageListener>();
		// Removing the handler before adding it keeps a repeated Init from attaching
		// OnDurabilityEmpty twice.
		_damageListener.DurabilityEmptyEvent -= OnDurabilityEmpty;
		_damageListener.DurabilityEmptyEvent += OnDurabilityEmpty;

		DataRouter.SubscribeTo(DataType.TrapTriggerStart, OnTrapTriggerStart);
		DataRouter.SubscribeTo(DataType.TrapTriggerEnd, OnTrapTriggerEnd);
	}

	private void OnTrapTriggerStart()
	{
		if(DataRouter.GetData<string>(DataType.TrapTriggerStart) == id)
		{
			// Resume is used after a trigger-end has paused the countdown. Otherwise the countdown
			// starts.
			if(_timer.isPaused)
			{
				_timer.Resume();
			}
			else 
			{
				_timer.StartTimer();
			}
		}
	}
	
	private void OnTrapTriggerEnd()
	{
		if(DataRouter.GetData<string>(DataType.TrapTriggerEnd) == id)
		{
			_timer.Pause();
		}
	}
	 
	private void Fall()
	{
		_timer.Reset();
		// Unhooking Fall stops any later time-up from running it again.
		_timer.onTimeUp -= Fall;
		
		_speed = force;
		
		_body.isKinematic = false;
	}
	#endregion 

	#region Unity Methods

	private void Update()
	{
		if(_timer != null)
		{
			_timer.TryTick();
		}    
		// Only direction.y is used, applied along the object's own up axis. With direction (0, -1)
		// and force 10, the block moves 10 units per second against transform.up. Until Fall runs,
		// _speed is 0 and the block stays put.
		transform.Translate(transform.up * direction.y * _speed * TimeManager.DeltaTime(TimeChannelType.Trap), Space.World);
	}

	private void OnTriggerEnter2D(Collider2D trigger)
	{
		if(((1 << trigger.gameObject.layer) & contactLayers) != 0 && (!GetComponent<Rigidbody2D>().isKinematic))
		{
			trigger.SendMessage("Hit", 1, SendMessageOptions.DontRequireReceiver);
			AffectOnSelf();
			Dispose();
		}
	}
	
	private void OnCollisionEnter2D(Collision2D collision)
	{
		// A solid collision stops the scripted motion and sets gravity scale to 1. It then applies
		// the same layer check as a trigger contact.
		_speed = 0f;
		_body.gravityScale = 1f;
		OnTriggerEnter2D(collision.collider);
	}
	#endregion 

	#region Protected/Public Methods

	protected override void OnDurabilityEmpty()
	{
		AffectOnSelf();
		Dispose();
	}

	protected void AffectOnSelf()
	{
		PlaySound(PlaylistType.Destroy, true);
		PathologicalGames.PoolManager.Pools[Prefs.POOL_VFX].Spawn(destructionVFX.transform, transform.position, Quaternion.identity);
	}

	public override void Dispose()
	{
		if(_timer != null)
		{
			_timer.Reset();
			_timer.onTimeUp -= Fall;
		}

		_damageListener.DurabilityEmptyEvent -= OnDurabilityEmpty;
		OnDispose();
	}
	#endregion 
}
