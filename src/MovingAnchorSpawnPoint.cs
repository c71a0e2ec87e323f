/*
 * Configures each spawned projectile's AnchorHolderBehaviour with the facing chosen at the edge,
 * with assistTime as its hold time, and with the inherited target. Restore is called only after
 * all three values are set.
 */
#region

using UnityEngine;

#endregion

public class MovingAnchorSpawnPoint : AssistProjectileSpawnPoint
{
    protected override void SetUpProjectile(ref ProjectileBehaviour projectile)
    {
        projectile.GetComponent<AnchorHolderBehaviour>().direction = _headDirection;
        projectile.GetComponent<AnchorHolderBehaviour>().holdTime = assistTime;
        projectile.GetComponent<AnchorHolderBehaviour>().SetTarget = _target;
        projectile.GetComponent<AnchorHolderBehaviour>().Restore();
    }
}
