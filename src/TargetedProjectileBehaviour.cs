/*
 * A homing projectile. Each physics step it points straight at the target, so SetTarget must be
 * called before it is released. A hit sends 10 damage through the KineticDamager. On break it
 * skips the base effect and event, and instead disposes itself and despawns back to the projectile
 * pool.
 */
using UnityEngine;

public class TargetedProjectileBehaviour : ProjectileBehaviour
{
	Transform _target;

	public void SetTarget(Transform target)
	{
		_target = target;
	}

	public override void UpdateDirection ()
	{
		base.UpdateDirection ();
		_direction = (_target.transform.position - transform.position).normalized;
	}
	
	protected override void OnBreak ()
	{
		Dispose();
	}
	
	protected override void DealDamageTo (Transform body)
	{
		var damager = DamageManager.instance.GetDamageDealer<KineticDamager>();
		damager.SetSuccessVFX(breakEffect.transform);

		damager.SendDamage(body.gameObject, 10);
	}

	public override void Dispose ()
	{
		base.Dispose ();
		PathologicalGames.PoolManager.Pools[PoolName.PROJECTILES].Despawn(transform);
	}
}
