#region

using UnityEngine;

#endregion

public class TimeBasedDestructable : DestructableBehavior
{
    private Timer _desructiveTimer;
    public LayerMask contactLayers = 1 + (1 << 3);

    public override void Init()
    {
        GetComponent<Collider2D>().isTrigger = false;
        _damageListener = GetComponent<DamageListener>();
        _desructiveTimer = new Timer(TimeChannelType.Trap);
        _desructiveTimer.SetTimeLimit = destructDelay;
        _desructiveTimer.onTimeUp += Dispose;
    }

    // Update is called once per frame
    private void Update()
    {
        if (_desructiveTimer.isTicking)
        {
            _desructiveTimer.TryTick();
        }
    }

    private void OnTriggerEnter2D(Collider2D trigger)
    {
        if ((1 << trigger.gameObject.layer & contactLayers) != 0)
        {
            if (_desructiveTimer.isTicking || _desructiveTimer.isPaused) _desructiveTimer.Resume();
            else _desructiveTimer.StartTimer();
        }
    }

    private void OnTriggerExit2D(Collider2D trigger)
    {
        if ((1 << trigger.gameObject.layer & contactLayers) != 0)
        {
            if (_desructiveTimer.isTicking)
                _desructiveTimer.Pause();
        }
    }

    public override void Dispose()
    {
        PlaySound(PlaylistType.Destroy, true);
        base.Dispose();
        GetComponent<Collider2D>().isTrigger = true;
        _desructiveTimer.onTimeUp -= Dispose;
    }
}
