/*
 * Moves a TrapBehaviour back and forth along a path. Each frame, Update eases speed toward the
 * target set by SmoothChangeSpeed, and Move shifts the trap along its up axis on the Trap time
 * channel. Init records the start position, initialises and activates the trap, and hides it when
 * it raises DestroyEvent.
 */
using UnityEngine;

public class PathwaysTrapBehaviour : MonoBehaviour
{
	#region Public Members
	public TrapBehaviour 			trapObject;
	public Collider2D 				path;
	public SoundManager				soundManager;
	public float 					speed								= 1f;
	#endregion 

	#region Protected Members
	protected Vector3				_startPosition;
	protected float					_newSpeed;
	protected float 				_direction							= 1f;
	#endregion 

	#region Unity Methods

	private void Start()
	{
		Init();
	}
	#endregion 

	#region Public Methods

	public virtual void Init()
	{
		_newSpeed = speed;
		_startPosition = trapObject.transform.position;
		trapObject.Init();
		trapObject.gameObject.SetActive(true);
		trapObject.GetComponent<TrapBehaviour>().DestroyEvent += OnTrapDestroy;
	}

	protected virtual void OnTrapDestroy(TrapBehaviour senderTrap)
	{
		senderTrap.gameObject.SetActive(false);
	}

	private void Update()
	{
		if(speed != _newSpeed)
		{
			// With a factor of deltaTime*2, about 3% of the remaining gap closes per frame at 60
			// frames per second.
			speed = Mathf.Lerp(speed, _newSpeed, TimeManager.DeltaTime(TimeChannelType.Trap) * 2f);
		}
		Move();
	}

	public void SmoothChangeSpeed(float newSpeed)
	{
		_newSpeed = newSpeed;
	}

	public void ImmediateChangeSpeed(float newSpeed)
	{
		speed = newSpeed;
	}

	// Default movement for trap machines
	protected virtual void Move()
	{
		// The trap reverses at plus or minus (half-height + half-width) of the path bounds,
		// measured in local y. For bounds 1 wide and 4 tall, that is 2.5 and -2.5.
		if(trapObject.transform.localPosition.y >= (path.bounds.extents.y + path.bounds.extents.x))
		{
			_direction = -1f;
		}
		else if(trapObject.transform.localPosition.y <= -(path.bounds.extents.y + path.bounds.extents.x))
		{
			_direction = 1f;
		}
		trapObject.transform.Translate(trapObject.transform.up * _direction * speed * TimeManager.DeltaTime(TimeChannelType.Trap), Space.World);
	}

	protected void PlaySound(PlaylistType type, bool oneShot = false)
	{
		if(soundManager != null)
		{
			soundManager.Play(type, oneShot);
		}
	}

	public void Dispose()
	{
		trapObject.Dispose();
	}
	#endregion 
}
