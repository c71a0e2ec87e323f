#region

using UnityEngine;

#endregion

/// <summary>
/// PrepareRelease sets the launch timer to delay, hooks Release to its time-up, and starts it. It
/// then pins the marker at this position, arms the point and spawns at once rather than waiting.
/// </summary>
public class PrespawnedProjectileSpawnPoint : ProjectileSpawnPoint
{
    public override void Init()
    {
        base.Init();
    }

    public override void PrepareRelease(Marker3D marker)
    {
        _launchTimer.SetTimeLimit = delay;
        _launchTimer.onTimeUp += Release;
        _launchTimer.StartTimer();
        _marker = marker;
        _marker.UpdateByPosition(transform.position);
        armed = true;
        Spawn();
    }
}
