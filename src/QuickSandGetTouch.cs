/*
 * Collider-based sensor that reports trigger contacts with quicksand traps, and every collision,
 * through the events of its SkillGetter base. The collider is switched off in Awake and reacts
 * only after Enable turns it back on. Trigger enter and exit both pass two filters: the other
 * object's layer must be in availableLayers, and it must carry a QuickSandTrap. GetSkillRange
 * reports the collider's half height.
 */
#region

using UnityEngine;

#endregion

[RequireComponent(typeof(Collider2D))]
public class QuickSandGetTouch : SkillGetter
{
    /// <summary>
    /// The default mask selects only layer 12 (1 &lt;&lt; 12 = 4096).
    /// </summary>
    public LayerMask availableLayers = 1 << 12;
    private Collider2D _collider;

    private void Awake()
    {
        _collider = GetComponent<Collider2D>();
        // Starts disabled, so nothing is reported until Enable is called.
        Disable();
    }

    /// <summary>
    /// Re-fetches the collider, which Enable, Disable and GetSkillRange all depend on.
    /// </summary>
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

    private void OnTriggerEnter2D(Collider2D trigger)
    {
        // The shift turns the layer index into a bit. With the default mask, layer 12 gives 4096 &
        // 4096, which is nonzero and passes, while layer 11 gives 2048 & 4096 = 0 and is ignored.
        if ((1 << trigger.gameObject.layer & availableLayers) != 0)
        {
            if (trigger.GetComponent<QuickSandTrap>() != null)
            {
                OnGetTriggerEnterInfo(trigger);
            }
        }
    }

    private void OnTriggerExit2D(Collider2D trigger)
    {
        if ((1 << trigger.gameObject.layer & availableLayers) != 0)
        {
            if (trigger.GetComponent<QuickSandTrap>() != null)
            {
                OnGetTriggerLeaveInfo(trigger);
            }
        }
    }

    /// <summary>
    /// Collisions are forwarded without any layer or component filter.
    /// </summary>
    private void OnCollisionEnter2D(Collision2D collision)
    {
        OnGetCollisionBeginInfo(collision);
    }

    private void OnCollisionExit2D(Collision2D collision)
    {
        OnGetCollisionEndInfo(collision);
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
        // Half the collider's world-space height, e.g. 0.5 for a box one unit tall.
        return _collider.bounds.extents.y;
    }
}
