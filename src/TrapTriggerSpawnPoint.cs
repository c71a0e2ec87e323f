/*
 * Spawn marker that adds an item subtype and a string id defaulting to "0".
 */
#region

using UnityEngine;

#endregion

public class TrapTriggerSpawnPoint : SpawnPoint
{
    public CustomItemType subType;
    public string id = "0";
}
