/*
 * A projectile that is harmless until it touches a collider on the wind layers, which makes it
 * lethal and turns its collider solid. Only while lethal does touching a contact or destroy layer
 * run the base hit, which sends Hit to the other body and breaks the projectile. Release and
 * Dispose both reset it to non-lethal.
 */
using UnityEngine;

public class BatProjectileBehaviour : ProjectileBehaviour
{
	public ProjectileAnimationManger animatedBody;
	public float windSpeedUpFactor = 0.25f;
	[SerializeField] bool _lethal;
	public LayerMask windLayer = 1 << 17;
	public LayerMask destroyLayers = 1 << 12;
	
	public override void Release ()
	{
		base.Release ();
		animatedBody.Init();
		animatedBody.Release();
		GetComponent<Collider2D>().isTrigger = true;
		SwitchLethalness(false);
	}
	
	protected override void DoHit(Collider2D inputCollider)
	{
		base.DoHit(inputCollider);
	}
	protected override void OnBreak ()
	{
		base.OnBreak ();
	}
		
	void OnTriggerEnter2D(Collider2D inputCollider)
	{
		CheckInputCollider(inputCollider);
	}
	
	void OnCollisionEnter2D(Collision2D collision)
	{
		
	}
	
	void CheckInputCollider(Collider2D inputCollider)
	{
		// Shifting 1 by the object's layer gives that layer's bit; for example, layer 17 gives
		// 1<<17, which matches the default windLayer mask.
		if((1 << inputCollider.gameObject.layer & windLayer) != 0 && !_lethal)
			SwitchLethalness(true);
		
		if((1 << inputCollider.gameObject.layer & contactLayers) != 0 && _lethal)
			DoHit(inputCollider);
		
		if((1 << inputCollider.gameObject.layer & destroyLayers) != 0 && _lethal)
			DoHit(inputCollider);
	}
	
	public void SwitchLethalness(bool value)
	{
		_lethal = value;
		GetComponent<Collider2D>().isTrigger = !value;
	}
	
	public void SetVelocity(Vector2 newVelocity)
	{
		// Only the direction is kept and the length is dropped, so the bat still travels at the
		// speed field.
		_direction = newVelocity.normalized;
        CurlUp();
	}
	
	public void CurlUp()
	{
		animatedBody.Shoot();
		PlaySound(PlaylistType.Attack);
	}
	
	public bool IsLethal
	{
		get
		{
			return _lethal;
		}
	}
	
	public override void Dispose ()
	{
		base.Dispose ();
		SwitchLethalness(false);
	}
}
