/*
 * A checkpoint. Init enables its collider, starts the looping availability effect and shows the
 * icon. The first contact from a layer in the saved mask, while a spawn point is set, sends
 * SavePointReached and the spawn point's position through DataRouter, spawns a contact effect and
 * disarms the save point. It then waits for the next PlayerInterract message, which stops and
 * hides the availability effect and unsubscribes.
 */
using UnityEngine;
using PathologicalGames;
using DataTransfer;

[RequireComponent (typeof (Collider2D))]
public class SavePointBehaviour : MonoBehaviour
{
	public LayerMask contactLayers;
	public Transform spawnPoint;
	public Transform vfxSpawnPoint;
	public GameObject contactVFX;
	
	public FoldedVFX availabilityVFX;
	
	public GameObject icon;
	
	LayerMask _savedContactLayers;
	Collider2D _collider;
	
	public void Init()
	{
		// Contacts are tested against this copy, so Dispose can zero it to ignore further contacts
		// without changing the inspector field; Init restores it.
		_savedContactLayers = contactLayers;
		_collider = GetComponent<Collider2D>();
		_collider.enabled = true;
		availabilityVFX.gameObject.SetActive(true);
		availabilityVFX.Init();
		availabilityVFX.Simulate();
		availabilityVFX.Loop(true);
		icon.SetActive(true);
	}
	
	void OnTriggerEnter2D(Collider2D inputCollider)
	{
		CheckLayer(inputCollider);
	}
	
	void OnCollisionEnter2D(Collision2D inputCollision)
	{
		CheckLayer(inputCollision.collider);
	}
	
	void CheckLayer(Collider2D inputCollider)
	{
		if((1 << inputCollider.gameObject.layer &  _savedContactLayers) != 0)
		{
			if(spawnPoint != null)
				Activate();
		}
	}
	
	public Transform SetSpawnPoint
	{
		set
		{
			// A null value is ignored, so the current spawn point is kept.
			if(value != null)
				spawnPoint = value;
		}
	}
	
	void HideVFX()
	{
		availabilityVFX.Stop();
		availabilityVFX.gameObject.SetActive(false);
		DataRouter.UnsubscribeFrom(DataType.PlayerInterract, HideVFX);
	} 
	
	protected virtual void Activate()
	{
		DataRouter.SendData(DataType.SavePointReached, true);
		DataRouter.SendData(DataType.SavePosition, spawnPoint.transform.position);
		
		SpawnVFX();
		// Dispose unsubscribes HideVFX, so it must run before the next line; the subscription made
		// there is the one that stays active.
		Dispose();
		DataRouter.SubscribeTo(DataType.PlayerInterract, HideVFX);
	}
	
	
	void SpawnVFX()
	{
		if(contactVFX != null)
		{
			var effect = PoolManager.Pools[PoolName.VISUAL_EFFECTS].Spawn(contactVFX.transform).gameObject;
			effect.transform.position = new Vector3(vfxSpawnPoint.position.x, vfxSpawnPoint.position.y, 0);
		}
	}
	
	public void Dispose()
	{
		_savedContactLayers = 0;
		_collider.enabled = false;
		availabilityVFX.Loop(false);
		icon.SetActive(false);
		DataRouter.UnsubscribeFrom(DataType.PlayerInterract, HideVFX);
	}
}
