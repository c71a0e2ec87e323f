/*
 * Provides named time channels, each with its own scale and clock, plus per-channel callback
 * timers. A lazily created singleton loads its channels from a fresh TimeAssets. Every static call
 * finds its channel by type through GetChannel, which throws when that type is not configured.
 * Timers are stored per channel type and only advance when UpdateTimer is called for that type, so
 * a caller must poll it, for example every frame. Timer is a separate countdown that reads one
 * channel's level time and raises onTimeUp once its limit is reached.
 */
using UnityEngine;
using System.Collections.Generic;
using TimeLogic;

/// <summary>
/// Custom time manager for multiple channels - use default or make a new channel for your needs!
/// </summary>
public sealed class TimeManager
{
	#region variables
	/// <summary>
	/// Read twice in GetInstance: once without the lock and once inside it.
	/// </summary>
	static volatile TimeManager _instance;
	TimeChannel[] _channels;
	/// <summary>
	/// Timers grouped by channel type; a type has a list only after its first SetTimer.
	/// </summary>
	Dictionary<TimeChannelType, List<TimerInfo>> _timers;
	#endregion

	#region constructor
	TimeManager()
	{

	}

	static readonly object _syncRoot = new object();

	static TimeManager GetInstance()
	{
		if (_instance == null)
		{
			lock (_syncRoot)
			{
				if (_instance == null)
				{
					// Assigned before Initialize runs because Initialize itself calls GetInstance;
					// this order makes that call return this instance instead of creating another.
					_instance = new TimeManager();
					_instance.Initialize(new TimeAssets());
				}
			}
		}

		return _instance;
	}
	#endregion

	#region Default Methods
	/// <summary>
	/// Replaces the channel array and discards every timer, then resets each channel from the asset
	/// before storing it.
	/// </summary>
	void Initialize(TimeAssets asset) 
	{
		GetInstance()._channels = new TimeChannel[asset.GetChannels.Length];
		GetInstance()._timers = new Dictionary<TimeChannelType, List<TimerInfo>> ();
		for (int i = 0; i < asset.GetChannels.Length; i++) 
		{
			asset.GetChannels [i].Reset ();
			GetInstance()._channels [i] = asset.GetChannels [i];
		}
	}

	/// <summary>
	/// Besides restoring the channels, this drops every pending timer.
	/// </summary>
	public static void Reinitialize()
	{
		GetInstance ().Initialize (new TimeAssets ());
	}
	#endregion

	#region public Static Methods 
	public static void SetScaleFor(TimeChannelType type = TimeChannelType.Default, float scale = 1)
	{
		GetInstance ().GetChannel (type).Scale = scale;
	}

	public static float DeltaTime(TimeChannelType type = TimeChannelType.Default)
	{
		var timeChannel = GetInstance().GetChannel (type);
		// Example: a 0.02 s frame on a channel scaled 0.5 yields 0.01.
		return Time.deltaTime * timeChannel.Scale;
	}

	/// <summary>
	/// Creates a timer that fires once delay has elapsed on the channel's level clock, or on its
	/// unscaled clock when unscaled is set.
	/// </summary>
	public static void SetTimer(TimeChannelType channelType, float delay, TimerInfo.CallbackDelegate callback, bool continuously = false, bool unscaled = false)
	{
		Dictionary<TimeChannelType, List<TimerInfo>> timersByChannel = GetInstance ()._timers;
		TimerInfo newTimer;
		newTimer = new TimerInfo();
		newTimer.delay = delay;
		newTimer.callBack = callback;
		if (unscaled)
		{
			// startTime must come from the same clock that UpdateTimer reads for this timer,
			// chosen by the same unscaled flag.
			newTimer.startTime = UnscaledTime(channelType);
		} else
		{
			newTimer.startTime = TimeSinceLevelLoad (channelType);
		}
		newTimer.timeRest = delay;
		newTimer.continuously = continuously;
		newTimer.isTicking = true;
		newTimer.unscaled = unscaled;

		List<TimerInfo> timers = new List<TimerInfo> ();
		if (timersByChannel.ContainsKey(channelType))
		{
			timers = timersByChannel [channelType];
			for(int i = 0; i < timers.Count; i++)
			{
				// One timer per callback target object per channel: if any existing timer's
				// callback has the same target, the new timer is silently dropped. Static
				// callbacks have a null target, so they all match each other.
				if (timers [i].callBack.Target == callback.Target)
					return;
			}
			timers.Add (newTimer);
			timersByChannel [channelType] = timers;
		} else
		{
			timers.Add (newTimer);
			timersByChannel.Add (channelType, timers);
		}
	}

	/// <summary>
	/// Stops and removes every timer on the channel whose delegate equals callback, meaning the
	/// same method and target; unknown channels are ignored.
	/// </summary>
	public static void ResetTimer(TimeChannelType channelType, TimerInfo.CallbackDelegate callback)
	{
		Dictionary<TimeChannelType, List<TimerInfo>> timersByChannel = GetInstance ()._timers;

		List<TimerInfo> timerInfos = new List<TimerInfo> ();
		if (timersByChannel.ContainsKey(channelType))
		{
			List<TimerInfo> channelTimers = timersByChannel [channelType];
			for(int i = 0; i < channelTimers.Count; i++)
			{
				var timer = channelTimers [i];
				if (timer.callBack == callback)
				{
					timer.isTicking = false;
					channelTimers [i] = timer;
					timerInfos.Add (timer);
				}
			}

			if (timerInfos.Count > 0)
			{
				// Walking backwards keeps the indices of unvisited entries valid while RemoveAt
				// shifts the list.
				for (int i = channelTimers.Count - 1; i >= 0; i--)
				{
					var timer = channelTimers [i];
					if (timerInfos.Contains (timer))
					{
						channelTimers.RemoveAt(i);
					}
				}
			}

			timersByChannel [channelType] = channelTimers;

			GetInstance ()._timers = timersByChannel;
		} 
	}

	public static void UpdateAllTimers()
	{
	}

	/// <summary>
	/// Recomputes each ticking timer's remaining time from its start and fires callbacks whose time
	/// has run out; one-shot timers are removed after the pass, and repeating ones restart.
	/// </summary>
	public static void UpdateTimer(TimeChannelType channelType)
	{
		Dictionary<TimeChannelType, List<TimerInfo>> timersByChannel = GetInstance ()._timers;

		if (timersByChannel.ContainsKey(channelType))
		{

			List<TimerInfo> timers = timersByChannel [channelType];

			List<TimerInfo> removingList = new List<TimerInfo> ();
			for(int i = 0; i < timers.Count; i++)
			{
				var timer = timers [i];

				if(timer.isTicking)
				{
					if (timer.unscaled)
					{
						// Example: delay 2, startTime 10 and a clock now at 12.5 give timeRest
						// -0.5, so the callback fires.
						timer.timeRest = timer.delay - (UnscaledTime (channelType) - timer.startTime);
					} else
					{
						timer.timeRest = timer.delay - (TimeSinceLevelLoad (channelType) - timer.startTime);
					}
					
					if(timer.timeRest <= 0)
					{
						timer.callBack ();

						if (!timer.continuously)
						{
							timer.isTicking = false;
							removingList.Add (timer);
						} else
						{
							// Restarts from the current clock rather than from the due time, so
							// any overshoot is dropped: in the example above the next firing is at
							// 14.5, not 14.
							timer.startTime = timer.unscaled ? UnscaledTime(channelType) : TimeSinceLevelLoad(channelType);
							timer.timeRest = timer.delay;
						}
						// Stores the updated entry back at its index, unless the callback reset its timer.
						if (i < timers.Count && timers[i].callBack == timer.callBack)
							timers[i] = timer;
					}
				}
			}

			// Removal waits until after the loop so that firing callbacks never shifts indices
			// during the pass.
			if (removingList.Count > 0)
			{
				for (int i = timers.Count - 1; i >= 0; i--)
				{
					var timer = timers [i];
					if (removingList.Contains (timer))
					{
						timers.RemoveAt(i);
					}
				}
			}

			timersByChannel[channelType] = timers;
			GetInstance ()._timers = timersByChannel;
		}
	}

	/// <summary>
	/// Empties the timer list of each configured channel; lists for types that have no channel are
	/// left alone.
	/// </summary>
	public static void ResetAllTimers()
	{
		Dictionary<TimeChannelType, List<TimerInfo>> timersByChannel = GetInstance ()._timers;
		TimeChannel[] channels = GetInstance ()._channels;
		
		for (int i = 0; i < channels.Length; i++) 
		{
			var type = channels[i].type;
			if (timersByChannel.ContainsKey(type))
			{
				timersByChannel [type].Clear ();
			}
		}
	}

	public static float TimeSinceLevelLoad(TimeChannelType type = TimeChannelType.Default)
	{
		return GetInstance().GetChannel (type).TimeSinceLevelLoaded;
	}

	public static float UnscaledTime(TimeChannelType type = TimeChannelType.Default)
	{
		return GetInstance().GetChannel (type).UnscaledTime;
	}

	public static float TimeScale(TimeChannelType type = TimeChannelType.Default)
	{
		return GetInstance().GetChannel (type).Scale;
	}
	#endregion

	#region Private Mehtods
	/// <summary>
	/// Linear search that returns the first channel with this type; throws
	/// MissingReferenceException when none matches, and every static accessor passes that exception
	/// on.
	/// </summary>
	TimeChannel GetChannel(TimeChannelType channelType) 
	{
		var channels = GetInstance()._channels;
		for (int i = 0; i < channels.Length; i++) {
			if(channels[i].type == channelType)
			{
				return channels[i];
			}
		}

		throw new MissingReferenceException ("Channel with type " + channelType.ToString () + " not found!");
	}
	#endregion
}

/// <summary>
/// Countdown against one channel's level time; TryTick must be polled to detect expiry and raise
/// onTimeUp.
/// </summary>
public class Timer
{
	public delegate void TimeUpDelegate();
	public event TimeUpDelegate onTimeUp;

	private float _startTime;
	private float _restTime;
	private float _timeLimit;
	private float _currentTime;
	private float _passedTime;
	private bool _timeUp;
	private bool _ticking;
	private bool _pause;
	/// <summary>
	/// Holds the enum's zero value when the parameterless constructor is used.
	/// </summary>
	TimeChannelType _timeChannelType;

	public Timer()
	{
		
	}

	public Timer(TimeChannelType channelType)
	{
		_timeChannelType = channelType;
	}

	/// <summary>
	/// Clears state, stamps the start time and sets the remaining time to about the full limit.
	/// </summary>
	public void StartTimer()
	{
		Reset ();
		_startTime = TimeManager.TimeSinceLevelLoad (_timeChannelType);
		_restTime = this._timeLimit - (TimeManager.TimeSinceLevelLoad (_timeChannelType) - this._startTime);
		_currentTime = TimeManager.TimeSinceLevelLoad (_timeChannelType) - this._startTime;
		_ticking = true;
	}

	public void TryTick()
	{
		if (this._pause || !this._ticking)
			return;

		this._currentTime = TimeManager.TimeSinceLevelLoad (_timeChannelType) - this._startTime;
		// Remaining = limit - (elapsed + _passedTime). Example: limit 10, elapsed 4 and
		// _passedTime -3 give 9.
		this._restTime = this._timeLimit - ((TimeManager.TimeSinceLevelLoad (_timeChannelType) + this._passedTime) - this._startTime);
		if (this._restTime <= 0)
		{
			// Reset clears ticking before TimeIsUp sets _timeUp, so after expiry TimeUp is true
			// and isTicking is false; _currentTime keeps its last value.
			this.Reset();
			this.TimeIsUp();
		}
	}

	public bool TimeUp 
	{
		get
		{
			return this._timeUp;
		}
	}

	public float SetTimeLimit
	{
		get
		{
			return _timeLimit;
		}
		set
		{
			_timeLimit = value;
		}
	}

	public float GetCurrentTime 
	{
		get
		{
			return _currentTime;
		}
	}

	public float GetTimeRest
	{
		get
		{
			return _restTime;
		}
	}

	public float GetAbsoluteProgress
	{
		get
		{
			// Reports 0 while stopped with no elapsed time; otherwise elapsed time over the limit,
			// clamped to 0..1.
			if (_currentTime == 0 && !_ticking)
				return 0;

			return Mathf.Clamp(_currentTime / _timeLimit, 0, 1);
		}
	}

	public bool isTicking 
	{
		get
		{
			return _ticking;
		}
	}

	public float TimePassed 
	{
		set
		{
			// Subtracts the assigned value, so assigning 3 lowers _passedTime by 3 and adds 3
			// seconds to the remaining time on the next TryTick; Reset clears it.
			_passedTime -= value;
		}
	}

	public bool isPaused
	{ 
		get
		{
			return _pause;
		}
	}

	/// <summary>
	/// The start time is not shifted, so time spent paused still counts once Resume is called.
	/// </summary>
	public void Pause()
	{
		this._pause = true;
		this._ticking = false;
	}

	public void Resume()
	{
		this._pause = false;
		this._ticking = true;
	}

	public void Reset()
	{
		this._timeUp = false;
		this._pause = false;
		this._ticking = false;
		this._restTime = 0;
		this._passedTime = 0;
	}

	public void ResetToEnd()
	{
		this._timeUp = false;
		this._pause = false;
		this._ticking = false;
		// Leaves _currentTime at the limit, so GetAbsoluteProgress reports 1 while stopped.
		this._restTime = 1;
		this._currentTime = this._timeLimit;
		this._passedTime = 0;
	}

	public void ResetToBegin()
	{
		this._timeUp = false;
		this._pause = false;
		this._ticking = false;
		this._restTime = 0;
		this._currentTime = 0;
		this._passedTime = 0;
	}

	protected virtual void TimeIsUp()
	{
		// The handler is copied first so it can't change between the null check and the call.
		var handler = onTimeUp;
		this._timeUp = true;
		if (handler != null)
		{
			handler();
		}
	}
	
	public static string TimeStatusInString(float timeInSeconds)
	{
		// Only the minutes and seconds parts are shown: 125 gives 02:05, and 3725 (1 h 2 min 5 s)
		// also gives 02:05.
		System.TimeSpan timeSpan = System.TimeSpan.FromSeconds(timeInSeconds);     
		return string.Format("{0:D2}:{1:D2}", timeSpan.Minutes, timeSpan.Seconds);
	}
}
