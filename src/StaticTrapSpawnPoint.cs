/*
 * Extends a spawn point with trap settings held as plain public fields; adds no methods of its
 * own.
 */
#region

using UnityEngine;

#endregion

public class StaticTrapSpawnPoint : SpawnPoint
{
    public CustomItemType subtype;
    public bool floating;
    public float explosionForce;
    public Vector2 explosionDirection;
    public Vector2 offset;
    public float floatSpeed;
}
