/*
 * Spawn marker holding sight, patrol and ranged settings; AttackDelay is another name for
 * spawnDelay.
 */
#region

using UnityEngine;

#endregion

public class NPCSpawnPoint : SpawnPoint
{
    public CustomItemType subtype;
    public float sightRange = 0;
    public Transform patrolPoint;
    [Header("Patrol")] public float patrolRange = 1;
    public float idleDelay = 1;

    [Header("Range")] public float projectileSpeed = 3f;
    public bool sniping;
    public float spawnDelay = 1;
    public float spawnRecoil = 1;
    public float attackDuration = 2f;

    /// <summary>
    /// Reads and writes spawnDelay directly, so setting either one changes both.
    /// </summary>
    public float AttackDelay
    {
        get { return spawnDelay; }
        set { spawnDelay = value; }
    }
}
