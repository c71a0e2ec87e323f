/*
 * Replaces the clock-driven state of ToggleBlockBehaviour with a Trap-channel timer. InitHook
 * starts a stateTimeOut timer, and each time it runs out the platform flips and the timer
 * restarts. Toggle also records the state and drives the toggle animation. Dispose drops the timer
 * and restores the default state.
 */
using UnityEngine;
using PathologicalGames;

public class TogglePlatfromBehaviour : ToggleBlockBehaviour  
{
	#region Public Members
	public ToggleAnimationManager		animationManager;
	public float						stateTransitionDuration				= 1f;
	#endregion 

	#region Private Members
	private Timer						_toggleTimer;
	#endregion 

	#region Initialization

	public override void Init()
	{
		base.Init();
		animationManager.InitHashIds();
		// The starting state is applied here because this InitHook starts a timer instead of
		// calling UpdateState.
		Toggle(toggled);
	}

	protected override void InitHook()
	{
		_toggleTimer = new Timer(TimeChannelType.Trap);
		_toggleTimer.SetTimeLimit = stateTimeOut;
		_toggleTimer.onTimeUp += OnTimeUp;
		_toggleTimer.StartTimer();
	}
	#endregion 

	#region Unity Methods

	private void Update()
	{
		if(_toggleTimer != null && _toggleTimer.isTicking)
		{
			_toggleTimer.TryTick();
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

	public void Toggle()
	{
		Toggle(!toggled);
	}

	public override void Toggle(bool state)
	{
		base.Toggle(state);
		toggled = state;
		animationManager.Activated(toggled);
	}

	public override void Dispose()
	{
		base.Dispose();
		_toggleTimer = null;
		toggled = _defaultState;
	}
	#endregion 
}
