/*
 * A skill getter that passes only trigger enter and exit events to the SkillGetter base handlers.
 * Awake caches the collider and disables it, so the skill starts off until Enable is called.
 */
using UnityEngine;

[RequireComponent(typeof(Collider2D))]
public class BlockLanding : SkillGetter
{
    Collider2D _collider;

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
	
	void OnTriggerEnter2D(Collider2D trigger)
	{
		OnGetTriggerEnterInfo(trigger);
	}
	
	void OnTriggerExit2D(Collider2D trigger)
	{
		OnGetTriggerLeaveInfo(trigger);
	}


    protected override void OnGetTriggerEnterInfo(Collider2D sender)
    {
        base.OnGetTriggerEnterInfo(sender);
    }

    protected override void OnGetTriggerLeaveInfo(Collider2D sender)
    {
        base.OnGetTriggerLeaveInfo(sender);
    }

    public override float GetSkillRange()
    {
        // The range is half the collider's width, read from its current world bounds.
        return _collider.bounds.extents.x;
    }
}
