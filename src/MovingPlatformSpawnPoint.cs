/*
 * Configures each spawned projectile's TurtleCollapsingBehaviour with the facing chosen at the
 * edge, with assistTime as its destruct delay, and with the inherited target. Restore is called
 * after all three values are set.
 */
#region

using UnityEngine;

#endregion

public class MovingPlatformSpawnPoint : AssistProjectileSpawnPoint
{
    protected override void SetUpProjectile(ref ProjectileBehaviour projectile)
    {
        projectile.GetComponent<TurtleCollapsingBehaviour>().direction = _headDirection;
        projectile.GetComponent<TurtleCollapsingBehaviour>().destructDelay = assistTime;
        projectile.GetComponent<TurtleCollapsingBehaviour>().SetTarget = _target;
        projectile.GetComponent<TurtleCollapsingBehaviour>().Restore();
    }
}
