/*
 * Pulses the trap's scale with a looping bounce tween. GetForceRelativeTo makes it explode: it
 * plays the destroy sound, spawns VFX, disables its collider and raises the destroy event, then
 * returns the push vector. A trigger contact alone does nothing here.
 */
using UnityEngine;
using Holoville.HOTween;
using Holoville.HOTween.Core;
using PathologicalGames;
using TimeLogic;

public class ExplosiveTrapBehaviour : TrapBehaviour 
{
	#region Public Members
	public GameObject			VFXPrefab;
	public bool 				randomDirection;
	public float				explosionForce;
	public Vector2				explosionDirection					= new Vector2(0.5f, 0.5f);
	public Vector3				tweenScaleTo						= new Vector3(1.2f, 1.2f, 1.2f);
	#endregion 
	
	#region Unity Methods

	private void Start()
	{
	}
	#endregion 

	#region Public/Protected Methods

	public override void Init()
	{
		base.Init();
		GetComponent<Collider2D>().enabled = true;
		_startPosition = transform.position;
		
		InitTween();
	}

	private void InitTween()
	{
		HOTweenComponent tween = GetComponent<HOTweenComponent>();
		if(tween != null)
		{
			TweenParms parms = new TweenParms();
			parms.Prop("localScale", tweenScaleTo);
			parms.Ease(EaseType.EaseInOutBounce); 
			// Two yoyo loops scale the trap up and back down. OnComplete then starts a fresh tween
			// with the same parameters, so the pulse repeats. The Kill call below stops a repeated
			// Init from stacking pulses.
			parms.Loops(2, LoopType.Yoyo);
			parms.OnComplete(delegate()
			                {
								HOTween.To(transform, 1f, parms).Restart(false);
			                });
			HOTween.Kill(transform);
			HOTween.To(transform, 1f, parms);
		}
	}

	protected override void AffectionOn(Collider2D affectedBody)
	{
	}

	public Vector2 GetForceRelativeTo(Transform affectedBody)
	{
		Aftermath();
		Vector3	forceDirection;
		if(randomDirection)
		{
			// With randomDirection set, the push points from the trap toward the body. An offset
			// of (3, 4, 0) gives (0.6, 0.8, 0) times explosionForce.
			forceDirection = (affectedBody.transform.position - transform.position).normalized;
		}
		else 
		{
			forceDirection = explosionDirection;
		}
		return forceDirection * explosionForce;
	}
	
	protected override void Aftermath()
	{
		PlaySound(PlaylistType.Destroy, true);
		SpawnBreakVFX();
		Dispose();
		SendDestroyEvent();
	}
	
	protected override void SpawnBreakVFX()
	{
		PoolManager.Pools[PoolName.VISUAL_EFFECTS].Spawn(VFXPrefab.transform, transform.position, transform.rotation);
	}

	public override void Dispose()
	{
		transform.GetComponent<Collider2D>().enabled = false;
	}
	#endregion 
}
