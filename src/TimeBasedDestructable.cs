/*
 * Solid object that breaks after its contact timer reaches destructDelay. The timer starts or
 * resumes when an object on contactLayers enters a trigger on this object, and it pauses when such
 * an object leaves. Update advances the timer only while it ticks. Dispose plays the destroy
 * sound, runs the base disposal and turns the collider into a trigger.
 */
#region

using UnityEngine;

#endregion

public class TimeBasedDestructable : DestructableBehavior
{
    private Timer _destructionTimer;
    /// <summary>
    /// The default mask 1 + (1 &lt;&lt; 3) = 9 selects layers 0 and 3.
    /// </summary>
    public LayerMask contactLayers = 1 + (1 << 3);

    public override void Init()
    {
        // The collider starts solid; Dispose later switches it to a trigger.
        GetComponent<Collider2D>().isTrigger = false;
        _damageListener = GetComponent<DamageListener>();
        _destructionTimer = new Timer(TimeChannelType.Trap);
        _destructionTimer.SetTimeLimit = destructDelay;
        // Dispose removes this handler again, so it is hooked once per Init.
        _destructionTimer.onTimeUp += Dispose;
    }

    // Update is called once per frame
    private void Update()
    {
        if (_destructionTimer.isTicking)
        {
            _destructionTimer.TryTick();
        }
    }

    private void OnTriggerEnter2D(Collider2D trigger)
    {
        if ((1 << trigger.gameObject.layer & contactLayers) != 0)
        {
            // A timer that is running or paused gets Resume; only an idle timer is started fresh
            // with StartTimer.
            if (_destructionTimer.isTicking || _destructionTimer.isPaused) _destructionTimer.Resume();
            else _destructionTimer.StartTimer();
        }
    }

    private void OnTriggerExit2D(Collider2D trigger)
    {
        if ((1 << trigger.gameObject.layer & contactLayers) != 0)
        {
            // Only a running timer is paused when a matching object leaves.
            if (_destructionTimer.isTicking)
                _destructionTimer.Pause();
        }
    }

    public override void Dispose()
    {
        PlaySound(PlaylistType.Destroy, true);
        base.Dispose();
        // Once the collider is a trigger, bodies pass through it instead of standing on it.
        GetComponent<Collider2D>().isTrigger = true;
        _destructionTimer.onTimeUp -= Dispose;
    }
}
