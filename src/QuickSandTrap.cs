/*
 * A TrapBehaviour whose contact, trigger-stay and trigger-exit handlers are empty, so entering
 * bodies receive no Hit from this type.
 */
using UnityEngine;

public class QuickSandTrap : TrapBehaviour 
{
	#region Public Members
	public float 						drawnSpeed							= 1f;
	public float						gravityScale						= 0.2f;
	#endregion 

	protected override void AffectionOn(Collider2D affectedBody)
	{
	}

	private void OnTriggerExit2D(Collider2D trigger)
	{
	}

	private void OnTriggerStay2D(Collider2D trigger)
	{
	}
}
