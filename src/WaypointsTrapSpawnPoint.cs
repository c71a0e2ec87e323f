/*
 * Spawn marker holding a trap subtype, a list of waypoint transforms and a speed.
 */
#region

using System.Collections.Generic;
using UnityEngine;

#endregion

public class WaypointsTrapSpawnPoint : SpawnPoint
{
    public CustomItemType subType;
    public List<Transform> wayPoints;
    public float speed;
}
