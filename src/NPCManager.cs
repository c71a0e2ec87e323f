/*
 * Spawns NPCs from a pool each frame and picks the prefab by the subtype on each NPCSpawnPoint.
 * SpawnHook copies that point's combat and patrol settings into the NPC and sets the player as its
 * target before Initialize. Death, despawn and dispose all end in NPCBehaviour.Dispose. On death
 * the manager also unsubscribes, returns the object to the pool and drops it from the spawned
 * list.
 */
using UnityEngine;
using System.Collections.Generic;

public class NPCManager : SpawnManager {
	protected override void UpdateHook()
	{
		Spawn();
	}
	protected override GameObject GetSpawnPrefab(Transform spawnPoint, List<PrefabItemInfo> inputSpawnItems){
		PrefabItemInfo item = null;
		// The first entry whose type equals the point's subtype wins.
		for (int j = 0; j < inputSpawnItems.Count; j++) {
			if (inputSpawnItems [j].type == spawnPoint.GetComponent<NPCSpawnPoint>().subtype) {
				item = inputSpawnItems [j];
				break;
			}
		}		
		return item.item;
	}
	protected override GameObject GetSpawnObject(GameObject prefab, Vector3 position, Quaternion rotation){
		return PathologicalGames.PoolManager.Pools[poolName].Spawn(prefab.transform,position,rotation).gameObject;
	}
	protected override void SpawnHook(GameObject spawn, GameObject spawnPoint)
	{
		NPCSpawnPoint spawnData = spawnPoint.GetComponent<NPCSpawnPoint>();
		NPCBehaviour currentBehaviour = spawn.GetComponent<NPCBehaviour>();
		currentBehaviour.DeathEvent += OnDeath;
		// All of the point's settings are assigned before Initialize runs.
		currentBehaviour.attackDelay = spawnData.AttackDelay;
		currentBehaviour.spawnRecoil = spawnData.spawnRecoil;
		currentBehaviour.projectileSpeed = spawnData.projectileSpeed;
		currentBehaviour.sightRange = spawnData.sightRange;
		currentBehaviour.patrolPoint = spawnData.patrolPoint;
		currentBehaviour.idleDelay = spawnData.idleDelay;
		currentBehaviour.patrolRange = spawnData.patrolRange;
		currentBehaviour.target = playerTransform.GetComponent<Player>();
		currentBehaviour.Initialize();
	}

	void OnDeath(NPCBehaviour sender)
	{		
		// Removing the handler here stops it from piling up, since SpawnHook adds it again each
		// time the object is spawned.
		sender.DeathEvent -= OnDeath;
		sender.Dispose();
		PathologicalGames.PoolManager.Pools[poolName].Despawn(sender.transform);
		_spawnedObjects.Remove(sender.gameObject);
	}
	protected override void DisposeHook(GameObject spawnObject)
	{
		base.DisposeHook(spawnObject);
		NPCBehaviour currentBehaviour = spawnObject.GetComponent<NPCBehaviour>();
		currentBehaviour.Dispose();
	}
	protected override void DespawnHook(GameObject spawnedObject){
		base.DespawnHook(spawnedObject);
		NPCBehaviour currentBehaviour = spawnedObject.GetComponent<NPCBehaviour>();
		currentBehaviour.Dispose();
	}
}
