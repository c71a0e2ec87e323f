/*
 * A permanent skill whose collider sends Hit with the value 1 to any trigger carrying a
 * DestructableBehavior. Enable and Disable switch the collider on and off.
 */
using UnityEngine;

[RequireComponent(typeof(Collider2D))]
public class BlockDestroyer : PermanentSkill
{
    Collider2D _collider;

    void Start()
    {
        _collider = GetComponent<Collider2D>();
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
        // Disable fetches the collider again, so it also works if it is called before Start has
        // cached it.
        _collider = GetComponent<Collider2D>();
        _collider.enabled = false;
    }

    void OnTriggerEnter2D(Collider2D trigger)
    {
        if (trigger.GetComponent<DestructableBehavior>())
            trigger.SendMessage("Hit", 1, SendMessageOptions.DontRequireReceiver);
    }
}
