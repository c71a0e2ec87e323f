using UnityEngine;
using System;

public class DamageListener : MonoBehaviour
{
	public delegate void DurabilityEmpty();
	public event DurabilityEmpty DurablityEmptyEvent;
	
	public delegate void DurabilityHit();
	public event DurabilityHit DurablityHitEvent;
	
	public bool immune;
	
	public float durability = 1;
	
	void Start()
	{
		
	}
	
	void Update()
	{
		
	}
	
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
		if (DurablityHitEvent != null)
		{
			DurablityHitEvent();
		}
	}
	
	private void Dead()
	{
		if (DurablityEmptyEvent != null)
		{
			DurablityEmptyEvent();
		}
	}
}
