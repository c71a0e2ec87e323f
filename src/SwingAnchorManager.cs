/*
 * Spawns swing anchors from the pool and prepares each one. Anchor holders are restored and aimed
 * at the player, plain anchors are initialised, and hint components on the spawn point are copied
 * onto the spawn. A flag fed by DogVision data decides whether new anchors show their attach area.
 */
using UnityEngine;
using PathologicalGames;
using System.Collections.Generic;

public class SwingAnchorManager : SpawnManager
{
    protected bool _showAttachHint;

    public override void InitializeHook()
    {
        base.InitializeHook();

        DataTransfer.DataRouter.SubscribeTo(DataTransfer.DataType.DogVision, OnDogVision);
    }

    void OnDogVision()
    {
        // Any positive DogVision value turns hints on, and zero or below turns them off; this
        // affects only anchors spawned afterwards.
        if (DataTransfer.DataRouter.GetData<float>(DataTransfer.DataType.DogVision) > 0f)
        {
            _showAttachHint = true;
        }
        else
        {
            _showAttachHint = false;
        }
    }

    protected override void UpdateHook()
    {
        Spawn();
    }

    protected override void SpawnHook(GameObject spawn)
    {
        if(spawn.GetComponent<AnchorHolderBehaviour>())
        {
            spawn.GetComponent<AnchorHolderBehaviour>().Restore();
            spawn.GetComponent<AnchorHolderBehaviour>().SetTarget = playerTransform;
        }
        else
        {
            spawn.GetComponent<AnchorBehaviour>().Init();
        }

        if (_showAttachHint)
        {
            // Needs an AnchorBehaviour on the spawn, including when it is a holder.
            spawn.GetComponent<AnchorBehaviour>().ShowAttachArea();
        }
    }

    protected override void SpawnHook(GameObject spawn, GameObject spawnPoint)
    {
        IAHint hintComponent = spawnPoint.GetComponent<IAHint>();

        if (hintComponent)
        {
            // Uses the ComponentAdder extension, which adds a new IAAnchorHint and copies the
            // spawn point's declared fields and properties into it.
            spawn.AddComponent(
                spawnPoint.GetComponent<IAAnchorHint>());
        }
    }

    protected override GameObject GetSpawnPrefab(Transform spawnPoint, List<PrefabItemInfo> inputSpawnItems)
    {
        GameObject prefab = defaultSpawnPrefab;

        for (int i = 0; i < spawnItems.Count; i++)
        {
            // The first item whose type equals the point's subtype wins; a point without an
            // AnchorSpawnPoint always gets the default prefab.
            if (spawnPoint.GetComponent<AnchorSpawnPoint>() && spawnItems[i].type == spawnPoint.GetComponent<AnchorSpawnPoint>().subtype)
            {
                prefab = spawnItems[i].item;
                break;
            }
        }

        return prefab;
    }

    protected override void DespawnHook(GameObject spawnedObject)
    {
        if (spawnedObject.GetComponent<AnchorBehaviour>())
        {
            spawnedObject.GetComponent<AnchorBehaviour>().Dispose();
        }
    }

    protected override GameObject GetSpawnObject(GameObject prefab, Vector3 position, Quaternion rotation)
    {
        return PoolManager.Pools[poolName].Spawn(prefab.transform, position, rotation).gameObject;
    }
}
