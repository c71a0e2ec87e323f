/*
 * A trap that, in Init, activates and initializes each trap in trapObjects, subscribes
 * OnTrapDestroy to it and then plays its move sound. Move spins it about the z axis using the
 * negated absolute speed, so the turning direction does not depend on the sign of speed.
 */
using UnityEngine;
using System.Collections.Generic;

public class RotatingTrapBehaviour : PathwaysTrapBehaviour
{
	public List<TrapBehaviour> trapObjects;
	
	public override void Init()
	{		
		foreach(TrapBehaviour trap in trapObjects)
		{
			trap.gameObject.SetActive(true);
			trap.Init();
			trap.DestroyEvent += OnTrapDestroy;
		}
		
		PlaySound(PlaylistType.Move);
    }
	
	protected override void Move()
	{
		transform.RotateAround(Vector3.forward, Mathf.Abs(speed) * -1 * TimeManager.DeltaTime(TimeChannelType.Trap));
	}
}
