/*
 * Spawn marker that adds a slide item type to the base spawn point.
 */
#region

using UnityEngine;

#endregion

public class SlidesSpawnPoint : SpawnPoint
{
    public CustomItemType slideType;
}
