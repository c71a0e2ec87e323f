/*
 * Spawn marker whose GetSpawnPoint returns spawnPoint, or this object's own transform when
 * spawnPoint is unset.
 */
#region

using UnityEngine;

#endregion

public class SaveSpawnPoint : SpawnPoint
{
    public Transform spawnPoint;

    public Transform GetSpawnPoint
    {
        get { return spawnPoint ?? transform; }
    }
}
