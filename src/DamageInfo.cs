/*
 * Inspector entry of DamageManager: the effect shown when the named DamageDealer type succeeds.
 */
using UnityEngine;

[System.Serializable]
public class DamageInfo
{
	[DamageType]
	public string damageType;
	public Transform successVFX;
}
