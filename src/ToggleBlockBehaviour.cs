/*
 * Flips a block between an on state and an off state by level time. UpdateState runs from Init and
 * every frame. It works out which state the clock selects and calls Toggle only when that differs
 * from what is shown; Toggle swaps the stateOn and stateOff objects and plays a switch sound. A
 * DamageListener set to durability 1 feeds OnBreak, which spawns the break effect, raises
 * DestroyEvent and plays the destroy sound. Subclasses replace Init, InitHook or Toggle to drive
 * the state differently.
 */
using System;
using UnityEngine;
using DataTransfer;
using PathologicalGames;

public class ToggleBlockBehaviour : MonoBehaviour
{
	#region Public Members
	public delegate void DestroyDeleagate(ToggleBlockBehaviour sender);
	public delegate void EventHandler(object sender);

	public bool									autoInit;
	public bool									toggled								= false;
	public float								stateTimeOut						= 1f;

	public GameObject 							stateOn;
	public GameObject							stateOff;
	public GameObject							breakEffect;

	public SoundManager 						soundManager;
	#endregion 

	#region Public Events
	public event ToggleBlockBehaviour.EventHandler		ToggleEvent;
	public event ToggleBlockBehaviour.DestroyDeleagate	DestroyEvent;
	#endregion 

	#region Protected Members
	protected DamageListener					_damageListener;
	#endregion 

	#region Private Members
	private TextMesh							iterationCounter;
	private TextMesh							timeCounter;
	protected bool								_defaultState;
	/// <summary>
	/// This is nullable, so the first UpdateState after Init always differs from toggled and
	/// applies the starting state.
	/// </summary>
	private bool?								_shownState;
	#endregion 
	
	#region Initialization

	private void Awake()
	{
		if(autoInit)
		{
			Init();
		}
	}

	private void Update()
	{
		UpdateState();
	}

	public virtual void Init()
	{
		_damageListener = GetComponent<DamageListener>();

		_damageListener.DurabilityEmptyEvent += OnBreak;
		_damageListener.durability = 1f;
		_defaultState = toggled;
		_shownState = null;
		InitHook();
	}

	protected virtual void InitHook()
	{
		UpdateState();
	}
	#endregion 

	#region Unity Metholds

	private void UpdateState()
	{
		int iteration = Mathf.FloorToInt(Time.timeSinceLevelLoad / stateTimeOut);

		// The iteration counts whole stateTimeOut periods since level load. Even iterations other
		// than 0 select the opposite of the default; all others select the default. With
		// stateTimeOut 1 and a default of off, the block is off for seconds 0–2, on for 2–3, off
		// for 3–4 and on for 4–5.
		if(iteration % 2 == 0 && iteration != 0)
		{
			toggled = !_defaultState;
		}
		else 
		{
			toggled = _defaultState;
		}
		if(_shownState != toggled)
		{
			_shownState = toggled;
			Toggle(toggled);
		}
		if(iterationCounter)
		{
			iterationCounter.text = iteration.ToString();
		}
	}
	#endregion 

	#region Public/Protected Methods

	private void OnClick()
	{
		// Once the block is toggled, a click does nothing, so a click can only switch it on and
		// raise ToggleEvent.
		if(toggled)
		{
			return;
		}
		toggled = !toggled;
		OnToggleSwitch();
	}

	protected virtual void OnToggleSwitch()
	{
		if(ToggleEvent != null)
		{
			ToggleEvent(this);
		}
	}

	public virtual void Toggle(bool state)
	{
		if(state)
		{
			if(stateOn)
			{
				stateOn.SetActive(true);
			}
			if(stateOff)
			{
				stateOff.SetActive(false);
			}
			PlaySound(PlaylistType.SwitchOn, true);
		}
		else 
		{
			if(stateOn)
			{
				stateOn.SetActive(false);
			}
			if(stateOff)
			{
				stateOff.SetActive(true);
			}
			PlaySound(PlaylistType.SwitchOff, true);
		}
	}

	protected void OnBreak()
	{
		// Unsubscribing first means a second empty-durability signal cannot break the block again.
		_damageListener.DurabilityEmptyEvent -= OnBreak;
		SpawnBreakVFX();
		SendDestroyEvent();
		PlaySound(PlaylistType.Destroy, true);
	}

	protected virtual void SendDestroyEvent()
	{
		if(DestroyEvent != null)
		{
			DestroyEvent(this);
		}
	}

	protected virtual void SpawnBreakVFX()
	{
		if(breakEffect != null)
		{
			GameObject effect = PoolManager.Pools[PoolName.VISUAL_EFFECTS].Spawn(breakEffect.transform).gameObject;
			effect.transform.position = new Vector3(transform.position.x, transform.position.y, 0f);
		}
	}

	protected void PlaySound(PlaylistType type, bool oneShot = false)
	{
		if(soundManager != null)
		{
			soundManager.Play(type, oneShot);
		}
	}

	public virtual void Dispose()
	{
		if(_damageListener)
		{
			_damageListener.DurabilityEmptyEvent -= OnBreak;
		}

	}
	#endregion 
}
