/*
 * Sets up each waypoint trap from its spawn point's waypoints and speed, and syncs it to the
 * shared pathway speed once others exist.
 */
using UnityEngine;

public class WaypointsTrapManager : PathaysTrapManager
{
    #region Protected Override Methods

    
    #region SpawnmanagerIntefaceImplementation
    //------------------------------------------------------------------------------------------------------
    protected override void SpawnHook(GameObject spawn, GameObject spawnPoint)
    {
        WaypointsTrapBehaviour trapInstanceBehaviour = spawn.GetComponent<WaypointsTrapBehaviour>();
        WaypointsTrapSpawnPoint spawnPointBehaviour = spawnPoint.GetComponent<WaypointsTrapSpawnPoint>();

        trapInstanceBehaviour.wayPoints = spawnPointBehaviour.wayPoints;
        trapInstanceBehaviour.speed = spawnPointBehaviour.speed;

        trapInstanceBehaviour.Init();

        if(_spawnedObjects.Count>0)
        { 
            // With objects already in _spawnedObjects, the new trap's speed jumps at once to
            // pathwaysSpeed.
            trapInstanceBehaviour.ImmediateChangeSpeed(pathwaysSpeed );
        }
    }

    /// <summary>
    /// Left empty, so the single-argument hook does no setup.
    /// </summary>
    protected override void SpawnHook(GameObject spawn)
    {
    }

    #endregion

    #endregion
}
