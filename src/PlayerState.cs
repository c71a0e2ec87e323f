/*
 * Base for player states. The constructor points _state at the instance itself, and a state hands
 * over by assigning a successor to _state, which UpdateState returns. SwitchState and
 * DisposeExternal both route to each subclass's Dispose.
 */
using UnityEngine;

public abstract class PlayerState
{
	protected PlayerState _state;
	protected Player _player;
	protected Transform _playerTransform;
	protected AvatarAnimationManager _animationManager;
	protected Rigidbody2D _rb;
	protected CustomPlatformerBody _pb;


	public PlayerState()
	{
		_state = this;
	}

	private void Start () 
    {
	}

	public virtual void Initialize()
	{

	}
	public abstract PlayerState UpdateState(Player player);

	public virtual void SwitchState()
	{
		Dispose();
	}

	public virtual void DisposeExternal()
	{
		Dispose();
	}

	protected abstract void Dispose();
}
