/*
 * On release, rolls a random value and, with probability lethalChance, makes the bat projectile
 * lethal and curls it up.
 */
#region

using UnityEngine;

#endregion

public class BatProjectileSpawnPoint : ProjectileSpawnPoint
{
    [Range(0, 1)] public float lethalChance = 0.5f;

    protected override void SetUpRelease(ProjectileBehaviour projectile)
    {
        // The float Random.Range includes both ends, so a chance of 1 always passes.
        if (Random.Range(0f, 1f) <= lethalChance)
        {
            projectile.GetComponent<BatProjectileBehaviour>().SwitchLethalness(true);
            projectile.GetComponent<BatProjectileBehaviour>().CurlUp();
        }
    }
}
