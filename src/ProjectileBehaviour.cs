/*
 * Base projectile. Init resets it to a sleeping, idle state with durability 1 and hooks the
 * DamageListener so that empty durability breaks it. Release starts it moving: FixedUpdate then
 * moves it along _direction each physics step, and Update eases speed toward the value set by
 * ChangeSpeed. A contact on contactLayers sends Hit to the other body and breaks the projectile,
 * which spawns the effect, raises DestroyEvent and plays the destroy sound. Subclasses override
 * UpdateDirection, DoHit, DealDamageTo and OnBreak to change steering and hit results.
 */
using UnityEngine;

[RequireComponent (typeof (DamageListener))]
public class ProjectileBehaviour : MonoBehaviour
{	
	public float speed;
	public LayerMask contactLayers = 1 << 9;
	public GameObject breakEffect;
	public SoundManager soundManager;
	public float speedLerpFactor = 3;
	protected float _newSpeed;
	
	protected Vector3 _direction = Vector3.zero;
	protected float _acceleration = 1;
	
	bool _launched = false;
	protected DamageListener _damageListener;

    public bool launched { get { return _launched; } }

	public delegate void DestroyDelegate(ProjectileBehaviour sender);
	public event DestroyDelegate DestroyEvent;
	
	void Awake()
	{

	}
	
	public virtual void Init()
	{
		_damageListener = GetComponent<DamageListener>();
		// Removing the handler before adding it keeps only one subscription when Init runs again
		// on a reused object.
		_damageListener.DurabilityEmptyEvent -= OnBreak;
		_damageListener.DurabilityEmptyEvent += OnBreak; 
		_damageListener.durability = 1;
		_acceleration = 1;
		_newSpeed = speed;
		GetComponent<Rigidbody2D>().Sleep();
		PlaySound(PlaylistType.Idle);		
	}
	
	public void SetDirection(Vector3 direction)
	{
		_direction = direction;
	}
	
	public virtual void UpdateDirection()
	{
		
	}
			
	public virtual void Release()
	{
		_launched = true;
		_newSpeed = speed;
		PlaySound(PlaylistType.Move);
	}
	
	void FixedUpdate()
	{
		if(_launched)
		{
			UpdateDirection();
            // The step is direction * speed * _acceleration * delta. For example, speed 4,
            // acceleration 1 and delta 0.02 move it 0.08 units, and acceleration 0 holds it in
            // place. Moving in world space ignores the object's rotation.
            transform.Translate((Vector2)_direction * speed * _acceleration * TimeManager.DeltaTime(TimeChannelType.Trap), Space.World);
        }
	}
	
	void Update()
	{
		if(_launched)
		{
			if(speed != _newSpeed)
			{
				// Each frame the gap closes by delta * speedLerpFactor. With factor 3 and delta
				// 0.02, easing speed from 10 toward 4 gives 10 + (4 - 10) * 0.06 = 9.64.
				speed = Mathf.Lerp(speed, _newSpeed, TimeManager.DeltaTime(TimeChannelType.Trap) * speedLerpFactor);
			}
		}
	}
	
	public void ChangeSpeed(float newSpeed)
	{
		_newSpeed = newSpeed;
	}
	
	void OnTriggerEnter2D(Collider2D inputCollider)
	{
		if((1 << inputCollider.gameObject.layer &  contactLayers) != 0)
		{
			inputCollider.bounds.ClosestPoint(transform.position);
			DoHit(inputCollider);
		}
	}
	
	void OnCollisionEnter2D(Collision2D collision)
	{
		if((1 << collision.gameObject.layer &  contactLayers) != 0)
		{
			collision.collider.bounds.ClosestPoint(transform.position);
			DoHit(collision.collider); 
		}
	}

	protected virtual void DoHit(Collider2D inputCollider)
	{
		DealDamageTo(inputCollider.transform);
		
		OnBreak();
	}
	
	protected virtual void DealDamageTo(Transform  body)
	{
		body.SendMessage("Hit", 1, SendMessageOptions.DontRequireReceiver);
	}
	
	protected virtual void OnBreak()
	{	
		SpawnVFX();	
		SendBreakEvent();
		PlaySound(PlaylistType.Destroy, true);
	}
	
	void SendBreakEvent()
	{
		// The check is needed because the event may have no subscribers.
		if(DestroyEvent != null)
		{
			DestroyEvent(this);
		}
	}
	
	protected void SpawnVFX()
	{	
		if(breakEffect != null)
		{
			var effect = PathologicalGames.PoolManager.Pools[PoolName.VISUAL_EFFECTS].Spawn(breakEffect.transform).gameObject;
			effect.transform.position = new Vector3(transform.position.x, transform.position.y, 0);
		}
	}
	
	public float GetAcceleration()
	{
		return _acceleration;
	}
	
	protected void PlaySound(PlaylistType type, bool oneShot = false)
	{
		if(soundManager != null)
			soundManager.Play(type, oneShot);
	}
	
	public virtual void Dispose()
	{
		_damageListener.DurabilityEmptyEvent -= OnBreak;
		_launched = false;
		// Setting the target speed to the current speed ends any easing that is in progress.
		_newSpeed = speed;
		_acceleration = 0;
		
		GetComponent<Rigidbody2D>().Sleep();
	}
}
