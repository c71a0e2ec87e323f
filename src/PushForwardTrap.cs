/*
 * Hits a body on an available layer only when the body's point closest to this trap lies inside
 * the trap bounds. That point must also be nearer the centre than the half-width minus safeOffset.
 * After a hit, the collider is turned off, so the trap hits only once until re-enabled.
 */
using UnityEngine;

public class PushForwardTrap : MonoBehaviour 
{
	#region Public Members
	public Collider2D 				trapCollider;
	public LayerMask				availableLayers					= 512;
	public float					safeOffset						= 0.1f;
	#endregion 

	#region Unity Methods

	private void Start ()
	{	
		trapCollider = GetComponent<Collider2D>();
	}

	private void Update ()
	{
	}
	#endregion 

	#region Public/Protected Methods

	private void OnTriggerEnter2D(Collider2D trigger)
	{
		if(((1 << trigger.gameObject.layer) & availableLayers) != 0)
		{
			if(trapCollider.bounds.Contains(trigger.bounds.ClosestPoint(transform.position)))
			{
				if(Vector3.Distance(trapCollider.bounds.center, trigger.bounds.ClosestPoint(transform.position)) < trapCollider.bounds.extents.x - safeOffset)
				{
					trigger.SendMessage("Hit", 1, SendMessageOptions.DontRequireReceiver);
					trapCollider.enabled = false;
				}
			}
		}
	}
	#endregion 
}
