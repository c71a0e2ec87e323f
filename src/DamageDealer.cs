/*
 * Base for objects that apply damage to a receiver. Subclasses implement Initialize and
 * SendDamage. SpawnVFX takes the success effect from the visual-effects pool at the receiver's
 * position and rotation, so _successVFX and _receiver must both be set before it is called.
 */
using PathologicalGames;
using UnityEngine;

public abstract class DamageDealer
{
	protected Transform _successVFX;
	protected GameObject _receiver;
	protected float _value;

	public event DamageDealDelegate DamageSuccess;
	public event DamageDealDelegate DamageFail;

	public delegate void DamageDealDelegate(DamageDealer sender);

	public abstract void Initialize(Transform successVFX);

	public virtual void SetSuccessVFX(Transform successVFX)
	{
		_successVFX = successVFX;
	}

	public abstract void SendDamage(GameObject receiver, float value);

	public virtual void SpawnVFX()
	{
		PoolManager.Pools[PoolName.VISUAL_EFFECTS].Spawn(_successVFX, _receiver.transform.position, _receiver.transform.rotation);
	}
}
