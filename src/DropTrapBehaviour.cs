/*
 * Keeps a trap kinematic until the DataRouter event named by listenEvent carries this trap's
 * integer id. It then shows an optional warning sign and, after dropDelay on the Trap time
 * channel, lets physics drop the trap. A body on an available layer that it touches receives Hit,
 * and Aftermath runs. Touching a ground layer makes the trap kinematic again where it landed.
 * Dispose removes the subscription, the pending drop and the sign.
 */
using UnityEngine;
using DataTransfer;
using PathologicalGames;
using TimeLogic;

public class DropTrapBehaviour : TrapBehaviour 
{
	#region Public Members
	public int 								id;
	public WarningSignAnimationManager		warningSign;
	public Vector2 							warningOffset;
	public LayerMask 						groundLayer							= 1;
	public DataType 						listenEvent;
	public float							dropDelay;
	#endregion 

	#region Private Members
	private Transform						_warningSign;
	#endregion 

	#region Public/Protected Methods

	public override void Init()
	{
		base.Init();
		GetComponent<Rigidbody2D>().isKinematic = true;
		DataRouter.SubscribeTo(listenEvent, StartDrop);
	}

	protected override void AffectionOn(Collider2D affectedBody)
	{
		affectedBody.SendMessage("Hit", 1, SendMessageOptions.DontRequireReceiver);
		Aftermath();
	}

	private void StartDrop()
	{
		if(DataRouter.GetData<int>(listenEvent) == id)
		{
			ShowWarningSign();
			TimeManager.SetTimer(TimeChannelType.Trap, dropDelay, Drop, false, false);
		}
	}

	private void ShowWarningSign()
	{
		if(warningSign)
		{
			Collider2D	parentCollider	= GetComponent<Collider2D>();
			// The sign sits at the top centre of the collider bounds plus warningOffset, keeping
			// the trap's z. For example, a bounds centre of (2, 1), a half-height of 0.5 and an
			// offset of (0, 0.3) place it at (2, 1.8).
			Vector3 position	= new Vector3(parentCollider.bounds.center.x, parentCollider.bounds.center.y + parentCollider.bounds.extents.y, transform.position.z) + (Vector3)warningOffset;
			_warningSign = PoolManager.Pools[PoolName.VISUAL_EFFECTS].Spawn(warningSign.transform, transform);
			_warningSign.transform.position = position;
			_warningSign.GetComponent<WarningSignAnimationManager>().Init();
			_warningSign.GetComponent<WarningSignAnimationManager>().ToggleState(WarningType.Warning);
		}
	}

	private void DespawnWarning()
	{
		if(_warningSign)
		{
			PoolManager.Pools[PoolName.VISUAL_EFFECTS].Despawn(_warningSign.transform);
			// Clearing the reference lets both Drop and Dispose call this method without
			// despawning the sign twice.
			_warningSign = null;
		}
	}

	private void Drop()
	{
		GetComponent<Rigidbody2D>().isKinematic = false;
		DespawnWarning();
		PlaySound(PlaylistType.Move);
	}

	private void OnTriggerEnter2D(Collider2D inputCollider)
	{
		if(((1 << inputCollider.gameObject.layer) & availableLayers) != 0)
		{
			AffectionOn(inputCollider);
		}
		if(((1 << inputCollider.gameObject.layer) & groundLayer) != 0)
		{
			EndDrop();
			PlaySound(PlaylistType.Hit, true);
		}
	}

	private void EndDrop()
	{
		GetComponent<Rigidbody2D>().isKinematic = true;
	}

	public override void Dispose()
	{
		base.Dispose();
		DespawnWarning();
		EndDrop();
		DataRouter.UnsubscribeFrom(listenEvent, StartDrop);
		TimeManager.ResetTimer(TimeChannelType.Trap, Drop);
	}
	#endregion 
}
