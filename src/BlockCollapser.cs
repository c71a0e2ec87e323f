/*
 * A permanent skill whose collider sends Hit with the value 1 to any trigger carrying a
 * CollapsingBehavior. Initialize runs from Start and caches the collider, and Enable and Disable
 * switch it on and off.
 */
using UnityEngine;

[RequireComponent(typeof(Collider2D))]
public class BlockCollapser : PermanentSkill
{
    Collider2D _collider;
		
	void Start()
	{
		Initialize();
	}
	
	public override void Initialize ()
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
		GetComponent<Collider2D>().enabled = false;
	}

    void OnTriggerEnter2D(Collider2D trigger)
    {
        if (trigger.GetComponent<CollapsingBehavior>())
            trigger.SendMessage("Hit", 1, SendMessageOptions.DontRequireReceiver);
    }
}
