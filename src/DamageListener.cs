/*
 * Counts down durability on each Hit and raises a hit or empty event.
 */
using UnityEngine;
using System;

public class DamageListener : MonoBehaviour
{
	public delegate void DurabilityEmpty();
	public event DurabilityEmpty DurabilityEmptyEvent;
	
	public delegate void DurabilityHit();
	public event DurabilityHit DurabilityHitEvent;
	
	public bool immune;
	
	public float durability = 1;
	
	void Start()
	{
		
	}
	
	void Update()
	{
		
	}
	
	/// <summary>
	/// While immune, the amount is multiplied by 0, yet the events still fire. With durability 1,
	/// Hit(0.5) leaves 0.5 and raises DurabilityHitEvent; a second call reaches 0 and raises
	/// DurabilityEmptyEvent.
	/// </summary>
	public void Hit(float amount = 1)
	{
		durability -= amount * Convert.ToInt32(!immune);
		if(durability <= 0)
		{
			Dead();
		}
		else
		{
			GetHit();
		}
	}

	private void GetHit()
	{
		if (DurabilityHitEvent != null)
		{
			DurabilityHitEvent();
		}
	}
	
	private void Dead()
	{
		if (DurabilityEmptyEvent != null)
		{
			DurabilityEmptyEvent();
		}
	}
}
