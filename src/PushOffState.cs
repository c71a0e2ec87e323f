/*
 * Player state entered for a push-off. The constructor sets the ground speed from the run speed,
 * plays the push-off sound and jumps at once, so _state is already a FreeFallState when
 * UpdateState is first called.
 */
using UnityEngine;

public class PushOffState : PlayerState
{
	public PushOffState(Player player)
    {
        _state = this;
        _player = player;
		_pb = player.GetComponent<CustomPlatformerBody>();
		_pb.groundSpeed = _player.runSpeed;
        _pb.Sleep(false);
        _playerTransform = player.transform;
		player.gameObject.GetComponent<DamageListener>().DurabilityEmptyEvent += OnDeath;
		_player.sound.Play<LegsSounds>(PlaylistType.PushOff);
        // JumpStart calls Dispose first, so the OnDeath subscription added above is removed before
        // the constructor returns.
        JumpStart();
    }

    private void PushOffComplete()
    {
		Dispose();
        _state = new FreeFallState(_playerTransform);
    }

    private void LeaveSurface(Collision2D collision)
    {
        Dispose();
        _state = new FreeFallState(_playerTransform);
    }

    private void JumpStart()
    {
        Dispose();
		CheckGroundSpeed();
        _pb.JumpStart();
        _state = new FreeFallState(_playerTransform);
    }

    private void JumpEnd()
    {
        Dispose();
        _pb.JumpEnd();
		_state = new FreeFallState(_playerTransform);
    }

	private void CheckGroundSpeed()
	{
		// Looks one unit straight down on the solid layer only. A projectile found there adds half
		// its speed times its acceleration; for example, speed 4 and acceleration 1.5 add 3.
		RaycastHit2D hit = Physics2D.Raycast(_player.transform.position,Vector2.down,1,1 << LayerMask.NameToLayer(PhysicalLayers.SOLID));
		if (hit.collider != null && hit.collider.GetComponent<ProjectileBehaviour>())
		{
			_pb.groundSpeed+= hit.collider.GetComponent<ProjectileBehaviour>().speed/2 * hit.collider.GetComponent<ProjectileBehaviour>().GetAcceleration();
		}
	}

	private void OnDeath()
	{
		Dispose();
		_state = new DeathState(_playerTransform);
	}

	public override PlayerState UpdateState(Player player)
	{
		return _state;
	}

	protected override void Dispose()
	{
		_player.gameObject.GetComponent<DamageListener>().DurabilityEmptyEvent -= OnDeath;
		DataTransfer.DataRouter.UnsubscribeFrom(DataTransfer.DataType.ChargedInterract,JumpEnd);
	}
}
