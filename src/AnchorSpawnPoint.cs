/*
 * Spawn marker that adds an item subtype, a direction sign and a hang time of five seconds by
 * default.
 */
#region

using UnityEngine;

#endregion

public class AnchorSpawnPoint : SpawnPoint
{
    public CustomItemType subtype;
    public DirectionSign direction;
    public float hangTime = 5f;
}
