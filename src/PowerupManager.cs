/*
 * Spawns bonus pickups through the base scene-driven Spawn every frame and sends each one back to
 * its pool when it is collected. SpawnHook restores a new or reused pickup and routes its collect
 * event to DespawnObject.
 */
using UnityEngine;

public class PowerupManager : SpawnManager
{
    protected override void SpawnHook(GameObject spawn)
    {
        var spawnBehaviour = spawn.GetComponent<BonusBehaviour>();
        spawnBehaviour.Restore();
        spawnBehaviour.CollectEvent += DespawnObject;
    }
    
    protected override void UpdateHook()
    {
        Spawn();
    }

    // OnCollect
    void DespawnObject(BonusBehaviour objectSender)
    {
        GameObject spawnedObject = null;
        // Find bonus and remove it.
        for (int i = 0; i < _spawnedObjects.Count; i++)
        {
            spawnedObject = _spawnedObjects[i];
            // Matching is by GameObject identity, so only the collected pickup leaves the tracked
            // list.
            if (spawnedObject == objectSender.gameObject)
            {
                _spawnedObjects.RemoveAt(i);
                PathologicalGames.PoolManager.Pools[poolName].Despawn(spawnedObject.transform);
            }
        }
    }
}
