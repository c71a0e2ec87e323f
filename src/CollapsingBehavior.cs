/*
 * Makes a body collapse after a delay. Start builds a timer of destructDelay seconds and
 * StartCollapseCountdown starts it. When it runs out, Dispose makes the body dynamic and its
 * collider a trigger, so it falls through other colliders. Restore builds a fresh timer and undoes
 * both physics changes.
 */
using UnityEngine;

[RequireComponent(typeof(Rigidbody2D))]
public class CollapsingBehavior : MonoBehaviour
{
    protected Timer _destructionTimer;
	public float destructDelay = 0.2f;

	// Use this for initialization
	void Start()
	{
		Init();
	}

    protected virtual void Init()
	{
        _destructionTimer = new Timer();
        _destructionTimer.SetTimeLimit = destructDelay;
        _destructionTimer.onTimeUp += Dispose;
	}
	
	// Update is called once per frame
	void Update()
	{
        _destructionTimer.TryTick();
	}

	public void StartCollapseCountdown()
	{
        _destructionTimer.StartTimer();
	}

    protected virtual void Dispose()
	{
		GetComponent<Rigidbody2D>().isKinematic = false;
		if(GetComponent<Collider2D>())
		{
			GetComponent<Collider2D>().isTrigger = true;
		}
	}

	public virtual void Restore()
	{
		_destructionTimer = new Timer();
		_destructionTimer.SetTimeLimit = destructDelay;
		_destructionTimer.onTimeUp += Dispose;
		GetComponent<Rigidbody2D>().isKinematic = true;
		if(GetComponent<Collider2D>())
		{
			GetComponent<Collider2D>().isTrigger = false;
		}
	}
}
