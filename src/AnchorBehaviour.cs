/*
 * Runs an attachable anchor through Init, Connected, Unhook, Restore and Dispose. Init builds a
 * hold timer, makes the body kinematic with its collider on, and subscribes to DogVision through
 * DataRouter, while Update ticks that timer. Connected starts the countdown, and when it ends
 * HoldEndEvent is raised. Unhook lets the body fall and stops the attach-area effect, Restore puts
 * the collider and kinematic body back, and Dispose drops the DogVision subscription.
 */
using UnityEngine;
using System;
using PathologicalGames;
using DataTransfer;

public class AnchorBehaviour : MonoBehaviour
{
    public delegate void HoldDelegate();
    public event HoldDelegate HoldEndEvent;

    public Transform connectPoint;
    public Transform areaSphere;
    public ParticleSystem attachAreaPrefab;
    public float holdTime = 10;

	public bool connected { get; protected set; }

    protected Timer _holdTimer;
    protected Transform _spawnedArea;

	protected bool _showArea = true;

    /// <summary>
    /// Empty, so the owner must call Init before the timer or the DogVision subscription exist.
    /// </summary>
    void Start()
    {

    }

    public virtual void Init()
    {
        _holdTimer = new Timer();
        _holdTimer.onTimeUp += OnHoldEnd;
        _holdTimer.SetTimeLimit = holdTime;

        GetComponent<Collider2D>().enabled = true;
        GetComponent<Rigidbody2D>().isKinematic = true;

        if (GetComponent<IAAnchorHint>())
        {
            GetComponent<IAAnchorHint>().RestoreState();
        }

        DataRouter.SubscribeTo(DataType.DogVision, OnShowAttachArea);
    }

    void Update()
    {
        if (_holdTimer != null)
        {
            _holdTimer.TryTick();
        }

    }

    /// <summary>
    /// Runs as a DataRouter callback, so GetData sees the DogVision value only during that
    /// dispatch; a value of 0 or below turns the area off.
    /// </summary>
    protected void OnShowAttachArea()
    {
        if (DataRouter.GetData<float>(DataType.DogVision) > 0)
        {
            ShowAttachArea();
        }
        else
        {
            DisableArea();
        }
    }

    public void ShowAttachArea()
    {
        // A new area is spawned from the pool each time a positive DogVision value arrives.
        _spawnedArea = PoolManager.Pools[PoolName.VISUAL_EFFECTS].Spawn(attachAreaPrefab.transform);
        _spawnedArea.GetComponent<ParticleSystem>().loop = true;
        _spawnedArea.transform.position = transform.position;
    }

    public virtual Transform GetConnectPoint
    {
        get
        {
            // Falls back to this object's own transform when no connect point is assigned.
            return connectPoint ? connectPoint : transform;
        }
    }

    public virtual void Connected()
    {
        connected = true;
		if (_holdTimer != null)
		{
			_holdTimer.StartTimer ();
		}
    }

    protected virtual void OnHoldEnd()
    {
        if (HoldEndEvent != null)
        {
            HoldEndEvent();
        }
    }

    /// <summary>
    /// With the collider off and the body non-kinematic, the anchor drops under physics until
    /// Restore.
    /// </summary>
    public virtual void Unhook()
    {
        GetComponent<Collider2D>().enabled = false;
        GetComponent<Rigidbody2D>().isKinematic = false;

        if (GetComponent<IAAnchorHint>())
        {
            GetComponent<IAAnchorHint>().StoreState();
            GetComponent<IAAnchorHint>().Disable();
        }
        DisableArea();
    }

    public virtual void Restore()
    {
		_showArea = Convert.ToBoolean(PlayerPrefs.GetInt(DataType.ShowDebugGraphics.ToString()));
		_showArea = true;
        GetComponent<Collider2D>().enabled = true;
        GetComponent<Rigidbody2D>().isKinematic = true;

        connected = false;

        if (GetComponent<IAAnchorHint>())
        {
            GetComponent<IAAnchorHint>().RestoreState();
        }
    }

    public virtual void Dispose()
    {
        DisableArea();
        DataRouter.UnsubscribeFrom(DataType.DogVision, OnShowAttachArea);
    }

	/// <summary>
	/// Only looping is turned off, so the spawned particles finish their current cycle instead of
	/// stopping at once.
	/// </summary>
	protected void DisableArea()
	{
		if(_spawnedArea)
		{
			_spawnedArea.GetComponent<ParticleSystem>().loop = false;
		}
	}
}
