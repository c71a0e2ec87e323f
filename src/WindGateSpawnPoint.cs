/*
 * Spawn marker holding a gate type, a direction vector, horizontal and vertical speeds, and
 * vertical damping.
 */
#region

using UnityEngine;

#endregion

public class WindGateSpawnPoint : SpawnPoint
{
    public CustomItemType gateType;
    public Vector2 direction;
    public float horizontalSpeed;
    public float verticalSpeed;
    public float verticalDamping;
}
