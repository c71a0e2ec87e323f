/*
 * Turns a DamageListener's empty durability into destruction. Init hooks the empty event, and when
 * it fires, Dispose spawns the destruction effect from the VFX pool. It then either destroys the
 * object in debug mode or raises DestroyEvent so an owner handles removal, and the destroy sound
 * plays afterwards.
 */
using UnityEngine;

[RequireComponent(typeof(DamageListener))]
public class DestructableBehavior : MonoBehaviour
{
	public delegate void DestroyDelegate(DestructableBehavior sender);
	public event DestroyDelegate DestroyEvent;
	
	public GameObject destructionVFX;
	public bool debug;
	public SoundManager soundManager;
	
	public float destructDelay = 1;
	protected DamageListener _damageListener;

	// Use this for initialization
	void Start ()
	{
		// Outside debug mode an owner must call Init, or the empty event is never handled and
		// Dispose finds no listener.
		if(debug)
		{
			Init();
		}
	}
	
	public virtual void Init()
	{
        _damageListener = GetComponent<DamageListener>();
        _damageListener.DurabilityEmptyEvent += OnDurabilityEmpty;
    }
    protected virtual void OnDurabilityEmpty()
	{
        Dispose();
        PlaySound(PlaylistType.Destroy, true);
    }

    protected void PlaySound(PlaylistType type, bool oneShot = false)
    {
        if (soundManager != null)
        {
            soundManager.Play(type, oneShot);
        }
    }
	
	public virtual void Dispose()
	{
        _damageListener.DurabilityEmptyEvent -= OnDurabilityEmpty;
		if(destructionVFX != null)
		{
			PathologicalGames.PoolManager.Pools[Prefs.POOL_VFX].Spawn(destructionVFX.transform, transform.position, Quaternion.identity);
		}
		OnDispose();
	}
	
	protected void OnDispose()
	{
		if(debug)
		{
			Destroy(gameObject);
		}
		else
		{
			if(DestroyEvent != null)
			{
				DestroyEvent(this);
			}
		}
	}
}
