/*
 * Base class for traps that hit bodies on availableLayers. A trigger contact sends Hit, runs the
 * Aftermath hook and disposes the trap. Init enables the component and links a DamageListener at
 * durability 1 to OnBreak. OnBreak spawns the break effect, raises DestroyEvent and plays the
 * destroy sound. Dispose unhooks OnBreak and disables the component. With floating set, Update
 * bobs the trap around the position recorded at Start.
 */
using UnityEngine;
using PathologicalGames;
using TimeLogic;

[RequireComponent (typeof (Collider2D))]
[RequireComponent (typeof (DamageListener))]
public class TrapBehaviour : MonoBehaviour 
{
	#region Public Members
	public delegate void 	DestroyDeleagate(TrapBehaviour sender);

	public bool 			floating;
	public Vector2			offset;
	public float			floatingSpeed;
	public GameObject		breakEffect;
	public bool 			autoInit;
	public SoundManager		soundManager;

	/// <summary>
	/// 512 equals 1 &lt;&lt; 9, so by default only layer 9 counts. A contact passes when bit (1
	/// &lt;&lt; layer) of the other object is set.
	/// </summary>
	public LayerMask		availableLayers						= 512;
	#endregion 
	
	#region Protected Members
	protected Vector3		_startPosition;
	protected DamageListener	_damageListener;
	#endregion 
	
	#region Public Events
	public event TrapBehaviour.DestroyDeleagate	DestroyEvent;
	#endregion 

	#region Unity Methods

	private void Start()
	{
		_startPosition = transform.position;
		if(autoInit)
		{
			Init();
		}
	}
	#endregion 

	#region Protected Methods

	public virtual void Init()
	{
		// Re-enabling undoes the enabled = false set by Dispose, so a disposed trap can be
		// initialised again.
		enabled = true;
		_damageListener = GetComponent<DamageListener>();
		
		_damageListener.DurabilityEmptyEvent += OnBreak;
		_damageListener.durability = 1f;
		PlaySound(PlaylistType.Idle);
	}

	private void Update()
	{
		if(floating)
		{
			Floating();
		}
	}

	private void Floating()
	{
		// The height is start y + sin(trap time * floatingSpeed) * offset.y. With offset.y 0.5,
		// the trap swings from 0.5 below its start to 0.5 above it, while x and z stay fixed.
		float y = _startPosition.y + Mathf.Sin(TimeManager.TimeSinceLevelLoad(TimeChannelType.Trap) * floatingSpeed) * offset.y;
		transform.position = new Vector3(transform.position.x, y, transform.position.z);
	}

	private void OnTriggerEnter2D(Collider2D inputCollider)
	{
		if(((1 << inputCollider.gameObject.layer) & availableLayers) != 0)
		{
			AffectionOn(inputCollider);
		}
	}

	protected virtual void AffectionOn(Collider2D affectedBody)
	{
		affectedBody.SendMessage("Hit", 1, SendMessageOptions.DontRequireReceiver);
		Aftermath();
		Dispose();
	}

	protected virtual void Aftermath()
	{

	}

	protected void OnBreak()
	{
		_damageListener.DurabilityEmptyEvent -= OnBreak;
		SpawnBreakVFX();
		SendDestroyEvent();
		PlaySound(PlaylistType.Destroy, true);
	}

	protected virtual void SpawnBreakVFX()
	{
		if(breakEffect != null)
		{
			GameObject		effect	= PoolManager.Pools[PoolName.VISUAL_EFFECTS].Spawn(breakEffect.transform).gameObject;
			effect.transform.position = new Vector3(transform.position.x, transform.position.y, 0f);
		}
	}
	
	protected virtual void SendDestroyEvent()
	{
		if(DestroyEvent != null)
		{
			DestroyEvent(this);
		}
	}

	public virtual void Dispose()
	{
		if(_damageListener)
		{
			_damageListener.DurabilityEmptyEvent -= OnBreak;
		}
		enabled = false;
	}

	protected void PlaySound(PlaylistType type, bool oneShot = false)
	{
		if(soundManager != null)
		{
			soundManager.Play(type, oneShot);
		}
	}
	#endregion 
}
