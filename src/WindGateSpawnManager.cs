/*
 * Replaces the base spawn loop for wind gates. Each spawn point is tested against the camera, and
 * a point that is visible and unused gets a pooled gate whose wind settings are copied from the
 * point.
 */
using UnityEngine;
using PathologicalGames;

public class WindGateSpawnManager : SpawnManager
{
    #region Protected Override Methods

    protected override void UpdateHook()
    {
        Spawn();
    }
    #endregion

    #region SpawnmanagerIntefaceImplementation Is Overriden
    //------------------------------------------------------------------------------------------------------

    /// <summary>
    /// Spawns all wind gate points using each point's WindGateSpawnPoint gate type.
    /// </summary>
    public override void Spawn()
    {
        Quaternion curRotation;
        GameObject spawnedObject = null;

        for (int i = 0; i < spawnPoints.Length; i++)
        {
            spawnedObject = null;
            Transform curPoint = spawnPoints[i];

            // The spawn point's own collider is switched off on every pass, visible or not.
            if (curPoint.GetComponent<Collider2D>())
                curPoint.GetComponent<Collider2D>().enabled = false;

            PrefabItemInfo itemInfo = null;
            for (int j = 0; j < spawnItems.Count; j++)
            {
                // Each point needs a WindGateSpawnPoint, and any point that spawns needs a
                // matching item, since itemInfo.item is used when spawning.
                if (spawnItems[j].type == curPoint.GetComponent<WindGateSpawnPoint>().gateType)
                {
                    itemInfo = spawnItems[j];
                    break;
                }
            }

            // Visibility is tested at an offset position: a point at (12, 3) with offsets 2 and 0
            // is tested at (10, 3), yet the gate still appears at the point itself.
            Vector3 correctedPosition = new Vector3(curPoint.position.x - spawnOffsetX, curPoint.position.y - spawnOffsetY, curPoint.position.z);
            Vector3 viewportPoint = gameCamera.WorldToViewportPoint(correctedPosition);

            // Viewport coordinates are compared with the camera's normalised rect, using x and y.
            if (gameCamera.rect.Contains(viewportPoint))
            {
                if (!_usedSpawnPoints.Contains(curPoint))
                {
                    curRotation = curPoint.rotation;

                    spawnedObject = PoolManager.Pools[poolName].Spawn(itemInfo.item.transform, curPoint.position,
                                                                        curRotation).gameObject;

                    WindGateSpawnPoint spawnPoint = curPoint.GetComponent<WindGateSpawnPoint>();
                    WindGateBehaviour gateBehaviour = spawnedObject.GetComponent<WindGateBehaviour>();
                    gateBehaviour.windDirection = spawnPoint.direction;
                    gateBehaviour.windHorizontalForce = spawnPoint.horizontalSpeed;
                    gateBehaviour.windVertiaclForce = spawnPoint.verticalSpeed;
                    gateBehaviour.verticalDamping = spawnPoint.verticalDamping;

                    _spawnedObjects.Add(spawnedObject);
                    // Marking the point as used means each point spawns at most once.
                    _usedSpawnPoints.Add(curPoint);
                }
            }
        }
    }
    #endregion
}
