/*
 * Spawn marker that adds only an item subtype to the base spawn point.
 */
#region

using UnityEngine;

#endregion

public class CompleteGateSpawnPoint : SpawnPoint
{
    public CustomItemType subType;
}
