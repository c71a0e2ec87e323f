/*
 * Spawns checkpoint objects every frame and sets them up from the components on their spawn
 * points. GetSpawnPrefab picks a prefab from spawnItems by the kind of point: trap trigger,
 * objective save or plain save. SpawnHook then copies ids or the respawn point into the spawned
 * save point or trap trigger and initializes it. On despawn a save point is disposed before the
 * base handling runs.
 */
using UnityEngine;
using System.Collections.Generic;

public class CheckpointManager : SpawnManager
{
    protected override void UpdateHook()
    {
        Spawn();
    }

    protected override void SpawnHook(GameObject spawn, GameObject spawnPoint)
    {
        SavePointBehaviour savePoint = spawn.GetComponent<SavePointBehaviour>();
        TrapTriggerBehaviour trapTrigger = spawn.GetComponent<TrapTriggerBehaviour>();

        // Save points are tested first, so a SaveSpawnPoint holding a spawn with
        // SavePointBehaviour never reaches the trap-trigger branch; the objective id is copied
        // only when both objective components are present.
        if(spawnPoint.GetComponent<SaveSpawnPoint>() && savePoint)
        {
            if (spawnPoint.GetComponent<ObjectiveSpawnPoint>() && spawn.GetComponent<ObjectivePointBehaviour>())
                spawn.GetComponent<ObjectivePointBehaviour>().objectiveId = spawnPoint.GetComponent<ObjectiveSpawnPoint>().objectiveId;
            savePoint.SetSpawnPoint = spawnPoint.GetComponent<SaveSpawnPoint>().GetSpawnPoint;
            savePoint.Init();
        }
        else if(spawnPoint.GetComponent<TrapTriggerSpawnPoint>() && trapTrigger)
        {
            trapTrigger.id = spawnPoint.GetComponent<TrapTriggerSpawnPoint>().id;
            trapTrigger.Init();
        }
    }
	
    protected override void DespawnHook(GameObject spawnedObject)
    {
        SavePointBehaviour savePoint = spawnedObject.GetComponent<SavePointBehaviour>();

        if(savePoint)        
            savePoint.Dispose();

        base.DespawnHook(spawnedObject);
    }
	/// <summary>
	/// The first spawnItems entry that matches the point wins. If none matches, or the point has
	/// neither TrapTriggerSpawnPoint nor SaveSpawnPoint, defaultSpawnPrefab is returned. Trap
	/// triggers are tested before save points here, which is the reverse of SpawnHook.
	/// </summary>
	protected override GameObject GetSpawnPrefab(Transform spawnPoint, List<PrefabItemInfo> inputSpawnItems){
		GameObject prefab = defaultSpawnPrefab;
		PrefabItemInfo item = null;
		for (int j = 0; j < spawnItems.Count; j++) {
			if (spawnPoint.GetComponent<TrapTriggerSpawnPoint>())
			{
				if (spawnItems [j].type == spawnPoint.GetComponent<TrapTriggerSpawnPoint>().subType)
				{
					item = spawnItems [j];
					prefab = item.item;
					break;
				}

			}
			else if (spawnPoint.GetComponent<SaveSpawnPoint>())
			{
				if (spawnPoint.GetComponent<ObjectiveSpawnPoint>()) {
										
						if (spawnItems [j].type == spawnPoint.GetComponent<ObjectiveSpawnPoint>().subType) {					
							item = spawnItems [j];
							prefab = item.item;
							break;
						}
					
					
				}
				else
				{
					// Plain save points without ObjectiveSpawnPoint take the entry typed
					// CustomItemType.Default.
					if (spawnItems[j].type == CustomItemType.Default)
					{
						item = spawnItems[j];
						prefab = item.item;
						break;
					}					
				}
				
			}

		}

		return prefab;
	}
}
