#region

using UnityEngine;

#endregion

/// <summary>
/// Spawn marker that adds only an item subtype to the base spawn point.
/// </summary>
public class PathwaysSpawnPoint : SpawnPoint
{
    public CustomItemType subtype;
}
