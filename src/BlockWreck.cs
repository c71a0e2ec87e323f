/*
 * A skill getter that passes on contacts only from solidLayers, and passes collisions only when
 * the other body has a CollapsingBehavior, to the SkillGetter base handlers. Its range is the
 * fixed skillRange field, not the collider's size. Awake caches the collider and disables it, so
 * the skill starts off.
 */
using UnityEngine;

[RequireComponent(typeof(Collider2D))]
public class BlockWreck : SkillGetter
{
    Collider2D _collider;
	public LayerMask solidLayers = 1 << 13;
    public float skillRange = 1f;

    void Awake()
    {
        _collider = GetComponent<Collider2D>();
		Disable();
    }

    public override void Initialize()
    {
        _collider = GetComponent<Collider2D>();
    }
	
	public override void Enable()
	{
		_enabled = true;
		_collider.enabled = true;
	}
	
	public override void Disable()
	{
		_enabled = false;
		_collider.enabled = false;
	}
	
	void OnCollisionEnter2D(Collision2D collision)
	{
        // Collisions compare the layer bit with the whole mask for equality, so they pass only
        // when solidLayers holds exactly that one layer; with the default 1<<13, only layer 13
        // matches. The trigger handlers use a bitwise AND instead and accept any layer in the
        // mask.
        if(1<<collision.gameObject.layer == solidLayers)
            OnGetCollisionBeginInfo(collision);
	}
	
	void OnCollisionExit2D(Collision2D collision)
	{
        if (1 << collision.gameObject.layer == solidLayers)
            OnGetCollisionEndInfo(collision);
	}
	
	void OnTriggerEnter2D(Collider2D trigger)
	{
		if((1 << trigger.gameObject.layer & solidLayers) != 0)
		    OnGetTriggerEnterInfo(trigger);
	}
	
	void OnTriggerExit2D(Collider2D trigger)
	{
        if ((1 << trigger.gameObject.layer & solidLayers) != 0)
            OnGetTriggerLeaveInfo(trigger);
    }


    protected override void OnGetCollisionBeginInfo(Collision2D sender)
    {
        if(sender.transform.GetComponent<CollapsingBehavior>())
         base.OnGetCollisionBeginInfo(sender);
    }

    protected override void OnGetCollisionEndInfo(Collision2D sender)
    {
        if (sender.transform.GetComponent<CollapsingBehavior>())
            base.OnGetCollisionEndInfo(sender);
    }

    public override float GetSkillRange()
    {
        return skillRange;
    }
}
