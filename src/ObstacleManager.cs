/*
 * Spawns obstacles each frame and chooses a prefab by subtype only for fragile spawn points. Each
 * obstacle reports its destruction through DestructableBehavior.DestroyEvent, which removes it
 * from the spawned list and returns it to the pool. A crushing-ice trap on a triggered-trap point
 * takes that point's id.
 */
using UnityEngine;
using System.Collections.Generic;

public class ObstacleManager : SpawnManager {
    protected override void UpdateHook()
    {
        Spawn();
    }

    protected override GameObject GetSpawnPrefab(Transform spawnPoint, List<PrefabItemInfo> inputSpawnItems)
    {
        // Every other spawn point uses defaultSpawnPrefab.
        if (spawnPoint.GetComponent<FragileSpawnPoint>())
            {
				PrefabItemInfo item = null;
				for (int j = 0; j < inputSpawnItems.Count; j++) {
					if (inputSpawnItems [j].type == spawnPoint.GetComponent<FragileSpawnPoint>().subType) {
						item = inputSpawnItems [j];
						break;
					}
				}
				return item.item;
            }
		return defaultSpawnPrefab;
	}

    protected override void SpawnHook(GameObject spawn, GameObject spawnPoint)
    {
        // The handler is attached before Init, so a destroy event raised during Init is still
        // handled.
        spawn.GetComponent<DestructableBehavior>().DestroyEvent += DespawnObject;
        spawn.GetComponent<DestructableBehavior>().Init();
        CrushingIceTrap crushable = spawn.GetComponent<CrushingIceTrap>();
        TriggeredTrapSpawnPoint point = spawnPoint.GetComponent<TriggeredTrapSpawnPoint>();
        if (point != null && crushable != null)
        {
            crushable.id = point.id;
        }
    }

	void DespawnObject(DestructableBehavior objectSender)
	{
		GameObject current = null;
		
		for(int i = 0; i < _spawnedObjects.Count; i++)
		{
			current = _spawnedObjects[i];
			
			// The loop stops at the first match, so at most one entry is removed per event.
			if( current == objectSender.gameObject)
			{
				_spawnedObjects.RemoveAt(i);
				PathologicalGames.PoolManager.Pools[poolName].Despawn(current.transform);
				return;
			}
		}
	}
}
