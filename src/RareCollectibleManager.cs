/*
 * Spawns rare collectibles from scene spawn points each frame. When one is collected, it is
 * despawned, counted and scored as one RareCollectable. Collected and Total report the count so
 * far and the number of spawn points.
 */
using UnityEngine;

public class RareCollectibleManager : SpawnManager
{
    private int _collectedRares;

    protected override void UpdateHook()
    {
        Spawn();
    }

    protected override void SpawnHook(GameObject spawn)
    {
        var spawnBehaviour = spawn.GetComponent<BonusBehaviour>();
        spawnBehaviour.Restore();
        spawnBehaviour.CollectEvent += DespawnObject;
    }

    // OnCollect
    void DespawnObject(BonusBehaviour objectSender)
    {
        GameObject spawnedObject = null;
        // Find coin and remove it.
        for (int i = 0; i < _spawnedObjects.Count; i++)
        {
            spawnedObject = _spawnedObjects[i];
            if(spawnedObject == objectSender.gameObject)
            {
                // Rises once for each matched pickup; Dispose and ResetScore set it back to zero.
                _collectedRares++;

                _spawnedObjects.RemoveAt(i);
                ScoreManager.Add(ScoreType.RareCollectable, 1);
                PathologicalGames.PoolManager.Pools[poolName].Despawn(spawnedObject.transform);
            }
        }
    }

    public override void Dispose()
    {
        base.Dispose();
        _collectedRares = 0;
    }

    public int Collected()
    {
        return _collectedRares;
    }

    public int Total
    {
        // Counts the configured spawn points, whether or not they have spawned yet.
        get { return spawnPoints.Length; }
    }

    public void ResetScore()
    {
        _collectedRares = 0;
    }
}
