/*
 * A pickup that, on a trigger contact from the player layer, spawns its effect, disables its own
 * collider, runs the subclass hook, raises CollectEvent and plays a destroy sound; Restore
 * re-enables the collider.
 */
using UnityEngine;

[RequireComponent (typeof (Collider2D))]
public class BonusBehaviour : MonoBehaviour {

	public delegate void CollectDelegate(BonusBehaviour sender);
	public event CollectDelegate CollectEvent;
	
	public GameObject effect;
	public SoundManager soundManager;

	void OnTriggerEnter2D(Collider2D inputCollider)
	{
		if(inputCollider.gameObject.layer == LayerMask.NameToLayer(PhysicalLayers.PLAYER))
		{
			Instantiate(effect, transform.position, Quaternion.identity);
			// Prevents a second collection until Restore.
			GetComponent<Collider2D>().enabled = false;

			// Runs before CollectEvent, so subclass work is done before listeners react.
			AdditionalCollectBehaviour ();

			OnCollect();

			PlaySound(PlaylistType.Destroy, true);
		}
	}

	protected virtual void OnCollect()
	{
		if(CollectEvent != null)
		{
			CollectEvent(this);
		}
	}

	protected void PlaySound(PlaylistType type, bool oneShot = false)
	{
		if (soundManager != null)
		{
			soundManager.Play(type, oneShot);
		}
	}

	public virtual void Restore()
	{
		GetComponent<Collider2D>().enabled = true;
	}

	protected virtual void AdditionalCollectBehaviour()
	{
			
	}
}
