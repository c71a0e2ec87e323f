/*
 * A skill getter that passes every collision begin and end, but only triggers from
 * availableLayers, to the SkillGetter base handlers. Its range is half the collider's width. It
 * has no Awake, so Initialize must run before Enable; Disable calls Initialize itself, so it also
 * works on an instance that was never initialized.
 */
using UnityEngine;

[RequireComponent(typeof(Collider2D))]
public class BombGetTouch : SkillGetter
{
    Collider2D _collider;
    public LayerMask availableLayers = 1 << 9;

    public override void Enable()
    {
        _enabled = true;
        _collider.enabled = true;
    }

    public override void Initialize()
    {
        _collider = GetComponent<Collider2D>();
    }
    
    public override void Disable()
    {
        Initialize();
        _enabled = false;
        _collider.enabled = false;
    }

    void OnCollisionEnter2D(Collision2D collision)
    {
        OnGetCollisionBeginInfo(collision);
    }

    void OnCollisionExit2D(Collision2D collision)
    {
        OnGetCollisionEndInfo(collision);
    }

    void OnTriggerEnter2D(Collider2D trigger)
    {
        // A trigger on layer 9 gives 1<<9, which ANDed with the default mask is nonzero and
        // passes; a trigger on layer 12 gives zero and is ignored.
        if ((1 << trigger.gameObject.layer & availableLayers) != 0)
            OnGetTriggerEnterInfo(trigger);
    }

    void OnTriggerExit2D(Collider2D trigger)
    {
        if ((1 << trigger.gameObject.layer & availableLayers) != 0)
            OnGetTriggerLeaveInfo(trigger);
    }


    protected override void OnGetCollisionBeginInfo(Collision2D sender)
    {
        base.OnGetCollisionBeginInfo(sender);
    }

    protected override void OnGetCollisionEndInfo(Collision2D sender)
    {
        base.OnGetCollisionEndInfo(sender);
    }

    public override float GetSkillRange()
    {
        return _collider.bounds.extents.x;
    }
}
