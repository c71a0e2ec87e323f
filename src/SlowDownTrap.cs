/*
 * Slows bodies that enter its trigger. Entering on an available layer sends SpeedPenalty with
 * force and switches the animation on. Leaving sends SpeedPenalty 1 and switches it off. Collapse
 * starts a destruction timer that Update ticks; when it runs out, the destroy event is raised.
 * Dispose resets any body still inside, resets the timer, spawns the break VFX and makes the body
 * dynamic.
 */
using UnityEngine;
using PathologicalGames;
using TimeLogic;

public class SlowDownTrap: TrapBehaviour 
{
	#region Public Members
	public Vector2				direction 							= Vector2.left;
	public float				force								= 1f;
	public float				destructDelay						= 0.5f;
	public GameObject			vfx;
	
	public ToggleAnimationManager animationManager;
	#endregion 

	#region Protected Members
	protected Timer				_destructionTimer;
	protected Collider2D		_enteredTrigger;
	#endregion 

	#region Unity Methods

	private void Start()
	{
		Init();
	}

	private void Update()
	{
		if(_destructionTimer != null)
		{
			_destructionTimer.TryTick();
		}
	}
	#endregion 

	#region Public/Protected Methods

	public override void Init()
	{
		base.Init();
		GetComponent<Rigidbody2D>().isKinematic = true;
		_enteredTrigger = null;
		_destructionTimer = new Timer();
		_destructionTimer.SetTimeLimit = destructDelay;
		_destructionTimer.onTimeUp += SendDestroyEvent;
		animationManager.InitHashIds();
	}

	private void OnTriggerExit2D(Collider2D trigger)
	{
		if(((1 << trigger.gameObject.layer) & availableLayers) != 0)
		{
			// This sends the same value that Dispose sends to a body left inside, so both paths
			// end the penalty the same way.
			trigger.SendMessage("SpeedPenalty", 1, SendMessageOptions.DontRequireReceiver);
			_enteredTrigger = null;
			animationManager.Activated(false);
		}
	}	

	private void OnTriggerEnter2D(Collider2D trigger)
	{
		if(((1 << trigger.gameObject.layer) & availableLayers) != 0)
		{
			_enteredTrigger = trigger;
			_enteredTrigger.SendMessage("SpeedPenalty", force, SendMessageOptions.DontRequireReceiver);
			animationManager.Activated(true);
		}
	}

	protected override void SpawnBreakVFX()
	{
		if(vfx != null)
		{
			PoolManager.Pools[PoolName.VISUAL_EFFECTS].Spawn(vfx.transform, transform.position, Quaternion.identity);
		}
	}

	public void Collapse()
	{
		_destructionTimer.StartTimer();
	}

	public override void Dispose()
	{
		// _enteredTrigger holds only the most recent body to enter and is cleared on exit, so only
		// a body still inside receives the reset.
		if(_enteredTrigger)
		{
			_enteredTrigger.SendMessage("SpeedPenalty", 1, SendMessageOptions.DontRequireReceiver);
		}
		_destructionTimer.Reset();
		_destructionTimer = new Timer();
		_destructionTimer.SetTimeLimit = destructDelay;
		_destructionTimer.onTimeUp -= Dispose;
		animationManager.Activated(false);
		
		base.Dispose();
		SpawnBreakVFX();
		GetComponent<Rigidbody2D>().isKinematic = false;
	}
	#endregion 
}
