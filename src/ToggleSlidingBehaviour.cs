/*
 * Slides the stateOn object between its starting local position and that position plus
 * slidingDirection. The target flips every stateTimeOut on the Trap time channel, and the matching
 * VFX spawns at vfxSpawnPoint. Update eases the object toward the current target while the toggle
 * timer runs. Collapse starts a destruction timer whose time-up calls Dispose. Dispose makes the
 * object dynamic, returns it to its start position and stops both timers.
 */
using UnityEngine;
using PathologicalGames;

// ToggleSliding using Lerp.
public class ToggleSlidingBehaviour : ToggleBlockBehaviour 
{
	#region Public Members
	public float									slidingSpeed						= 1f;
	public Vector2 									slidingDirection					= Vector2.down;
	public float									destructDelay						= 0.2f;
	public GameObject								stateOnVFX;
	public GameObject								stateOffVFX;
	public Transform								vfxSpawnPoint;
	#endregion 

	#region Private Members
	private Timer									_destructionTimer;
	private Timer									_toggleTimer;

	private Vector3									_defaultPosition;
	private Vector3									_toggledPosition;
	#endregion 

	#region Initialization

	public override void Init()
	{
		base.Init();

		_defaultPosition = stateOn.transform.localPosition;
		_defaultState = toggled;
		// The start position is captured before any Toggle call, because both targets are offsets
		// from it.
		_toggledPosition = _defaultPosition;
		
		_toggleTimer = new Timer(TimeChannelType.Trap);
		_toggleTimer.SetTimeLimit = stateTimeOut;
		_toggleTimer.onTimeUp += OnTimeUp;
		_toggleTimer.StartTimer();
		
		_destructionTimer = new Timer();
		_destructionTimer.SetTimeLimit = destructDelay;
		_destructionTimer.onTimeUp += Dispose;

		stateOn.GetComponent<Rigidbody2D>().isKinematic = true;
		if(toggled)
		{
			_toggledPosition = _defaultPosition;
		}
		else 
		{
			_toggledPosition = _defaultPosition + (Vector3)slidingDirection;
		}
	}
	#endregion 

	#region Public/Protected Methods

	private void OnTimeUp()
	{
		Toggle(!toggled);
		_toggleTimer.ResetToBegin();
		_toggleTimer.StartTimer();
	}

	private void Update()
	{
		_destructionTimer.TryTick();
		if(_toggleTimer.isTicking)
		{
			_toggleTimer.TryTick();
			// The Lerp factor deltaTime*slidingSpeed closes that share of the remaining distance
			// each frame. With slidingSpeed 1 at 60 frames per second, about 1.7% of the gap
			// closes per frame, so the slide slows near the target. Sliding pauses whenever the
			// toggle timer is not ticking.
			stateOn.transform.localPosition = Vector3.Lerp(stateOn.transform.localPosition, _toggledPosition, TimeManager.DeltaTime(TimeChannelType.Trap) * slidingSpeed);
		}
	}

	public override void Toggle(bool state)
	{
		toggled = state;
		if(state)
		{
			_toggledPosition = _defaultPosition;
			SpawnVFX(stateOnVFX);
		}

		else
		{
			_toggledPosition = _defaultPosition + (Vector3)slidingDirection;
			SpawnVFX(stateOffVFX);
		}
	}

	private void SpawnVFX(GameObject vfx)
	{
		if(vfx != null)
		{
			PoolManager.Pools[PoolName.VISUAL_EFFECTS].Spawn(vfx.transform, vfxSpawnPoint.position, Quaternion.identity);
		}
	}

	public void Collapse()
	{
		_destructionTimer.StartTimer();
	}

	public override void Dispose()
	{
		stateOn.GetComponent<Rigidbody2D>().isKinematic = false;
		stateOn.transform.localPosition = _defaultPosition;
		_destructionTimer.Reset();
		_destructionTimer.onTimeUp -= Dispose;

		_toggleTimer.Reset();
		_toggleTimer.onTimeUp -= OnTimeUp;
	}

	private void Restore()
	{
		_destructionTimer = new Timer();
		_destructionTimer.SetTimeLimit = destructDelay;
		_destructionTimer.onTimeUp += Dispose;

		stateOn.GetComponent<Rigidbody2D>().isKinematic = true;
		stateOn.transform.localPosition = _defaultPosition;
	}
	#endregion 
}
