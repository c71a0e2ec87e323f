/*
 * On contact it breaks and then sends SightDebuff true through DataRouter instead of sending Hit
 * to the body.
 */
using UnityEngine;
using DataTransfer;

public class DebuffProjectileBehaviour : ProjectileBehaviour
{
	protected override void DoHit (Collider2D inputCollider)
	{
		SpawnVFX();
		OnBreak();
		
		DataRouter.SendData(DataType.SightDebuff, true);
	}
}
