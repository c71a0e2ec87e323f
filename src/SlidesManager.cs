/*
 * Spawns slides from scene spawn points, choosing each prefab by matching the point's slide type
 * against spawnItems. A point spawns once, when its position shifted left by spawnOffsetX and down
 * by spawnOffsetY falls inside the camera viewport. The object itself is placed at the unshifted
 * point.
 */
using UnityEngine;
using System;

public class SlidesManager : SpawnManager
{
    protected override void UpdateHook()
    {
        Spawn();
    }

    public override void Spawn()
    {
        Quaternion spawnRotation;
        GameObject spawnedObject = null;

        for (int i = 0; i < spawnPoints.Length; i++)
        {
            spawnedObject = null;

            var spawnPoint = spawnPoints[i];

            if (spawnPoint.GetComponent<Collider2D>())
            {
                spawnPoint.GetComponent<Collider2D>().enabled = false;
            }

            PrefabItemInfo prefab = null;
            for (int j = 0; j < spawnItems.Count; j++)
            {
                // The first item with an equal type is used.
                if (spawnItems[j].type == spawnPoint.GetComponent<SlidesSpawnPoint>().slideType)
                {
                    prefab = spawnItems[j];
                    break;
                }
            }
            

            // With the point at (20, 3) and offsets 5 and 1, the tested position is (15, 2), so
            // the slide spawns once that spot enters the view.
            Vector3 pointPosition = new Vector3(spawnPoint.position.x - spawnOffsetX, spawnPoint.position.y - spawnOffsetY, spawnPoint.position.z);
            Vector3 pointWorldToViewport = gameCamera.WorldToViewportPoint(pointPosition);

            if (gameCamera.rect.Contains(pointWorldToViewport) && !_usedSpawnPoints.Contains(spawnPoint))
            {
                spawnRotation = Quaternion.identity;

                spawnedObject = PathologicalGames.PoolManager.Pools[poolName].Spawn(prefab.item.transform, spawnPoint.position, spawnRotation).gameObject;

                SpawnHook(spawnedObject);

                _spawnedObjects.Add(spawnedObject);
                _usedSpawnPoints.Add(spawnPoint);
            }
        }
    }
}
