/*
 * Spawn marker that adds an item subtype; triggered trap markers extend it with an id.
 */
#region

using UnityEngine;

#endregion

public class FragileSpawnPoint : SpawnPoint
{
    public CustomItemType subType;
}
