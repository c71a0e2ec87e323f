/*
 * Spawns static traps through the SpawnManager base. It picks a prefab by the spawn point's
 * subtype and copies trap settings from the spawn point onto the new instance. It also hooks the
 * trap's DestroyEvent, so a destroyed trap returns to the pool and leaves both tracking lists.
 * Each update first marks objects that have fallen behind the player and collapses the slow-down
 * ones, then spawns. InitializeHook must run before any update or hook, because it creates
 * _platformsToCollapse.
 */
using UnityEngine;
using System.Collections.Generic;
using PathologicalGames;

public class StaticTrapManager : SpawnManager
{
    /// <summary>
    /// Objects already found behind the player; membership makes the collapse check act once per
    /// object, and every despawn path removes the object.
    /// </summary>
    private List<GameObject> _platformsToCollapse;

    public float collapseDelay = 0.5f;
    /// <summary>
    /// An object counts as behind once its x is more than this many units left of the player's x.
    /// </summary>
    public float collapseOffset = 1.0f;

    #region Protected Override Methods

    #region SpawnmanagerIntefaceImplementation
    //------------------------------------------------------------------------------------------------------
    public override void InitializeHook()
    {
        base.InitializeHook();

        _platformsToCollapse = new List<GameObject>();
    }

    protected override void UpdateHook()
    {
        CheckIfBehindTrigger();
        // Because the check runs before Spawn, objects spawned this frame are first checked on the
        // next update.
        Spawn();
    }

    /// <summary>
    /// Gets a random prefab of the spawn point's subtype. Without a static trap spawn point, a random default-type prefab is used.
    /// If no item matches, the default prefab is used.
    /// </summary>
    protected override GameObject GetSpawnPrefab(Transform spawnPoint, List<PrefabItemInfo> inputSpawnItems)
    {
        GameObject prefab = defaultSpawnPrefab;
        PrefabItemInfo itemInfo = null;
        StaticTrapSpawnPoint staticTrapSpawnPoint = spawnPoint.GetComponent<StaticTrapSpawnPoint>();
        // Holds indices into spawnItems rather than items, so one uniform pick maps back to an
        // entry; candidates come from the spawnItems field.
        List<int> availableItems = new List<int>();

        if (staticTrapSpawnPoint)
        {
            for (int i = 0; i < spawnItems.Count; i++)
            {
                if (spawnItems[i].type == staticTrapSpawnPoint.subtype)
                {
                    availableItems.Add(i);
                }
            }

            if (availableItems.Count > 0)
            {
                // Random.Range with ints excludes the upper bound: with matching indices [0, 2] it
                // returns 0 or 1, picking item 0 or 2 with equal odds.
                itemInfo = spawnItems[availableItems[Random.Range(0, availableItems.Count)]];

                prefab = itemInfo.item;
            }
        }
        else
        {
            for (int i = 0; i < spawnItems.Count; i++)
            {
                if (spawnItems[i].type == CustomItemType.Default)
                {
                    availableItems.Add(i);
                }
            }

            if (availableItems.Count > 0)
            {
                itemInfo = spawnItems[availableItems[Random.Range(0, availableItems.Count)]];

                prefab = itemInfo.item;
            }
        }

        return prefab;
    }
    

    protected override void SpawnHook(GameObject spawn, GameObject spawnPoint)
    {
        StaticTrapSpawnPoint spawnPointComponent = spawnPoint.GetComponent<StaticTrapSpawnPoint>();
        ExplosiveTrapBehaviour trapComponent = spawn.GetComponent<ExplosiveTrapBehaviour>();

        // Explosive settings are copied only when both the spawn point and the trap carry the
        // matching components; otherwise the prefab's own values stay.
        if (spawnPointComponent != null && trapComponent != null)
        {
            trapComponent.floating = spawnPointComponent.floating;
            trapComponent.floatingSpeed = spawnPointComponent.floatSpeed;
            trapComponent.offset = spawnPointComponent.offset;
            trapComponent.explosionDirection = spawnPointComponent.explosionDirection;
            trapComponent.explosionForce = spawnPointComponent.explosionForce;
        }

        SlowDownTrap slowDownTrap = spawn.GetComponent<SlowDownTrap>();

        if (slowDownTrap)
        {
            slowDownTrap.destructDelay = collapseDelay;
        }

        DropTrapSpawnPoint dropTrapSpawnPoint = spawnPoint.GetComponent<DropTrapSpawnPoint>();
        if (dropTrapSpawnPoint != null)
        {
            // The prefab placed on a drop-trap spawn point must carry a DropTrapBehaviour, since
            // it is used directly.
            DropTrapBehaviour dropTrapComponent = spawn.GetComponent<DropTrapBehaviour>();

            dropTrapComponent.id = dropTrapSpawnPoint.id;
            dropTrapComponent.dropDelay = dropTrapSpawnPoint.dropDelay;
        }

        // Every spawned prefab must have a TrapBehaviour. Init runs before the subscription, and
        // the handler is removed again in DespawnTrap, DespawnHook or DisposeHook.
        spawn.GetComponent<TrapBehaviour>().Init();
        spawn.GetComponent<TrapBehaviour>().DestroyEvent += DespawnTrap;
    }

    private void DespawnTrap(TrapBehaviour sender)
    {
        // Unsubscribing first keeps the pooled instance from calling this manager again after it
        // is reused.
        sender.DestroyEvent -= DespawnTrap;
        sender.Dispose();
        PoolManager.Pools[poolName].Despawn(sender.transform);
        _spawnedObjects.Remove(sender.gameObject);
        _platformsToCollapse.Remove(sender.gameObject);
    }

    void CheckIfBehindTrigger()
    {
        if (_spawnedObjects == null)
            return;

        GameObject curPlatform = null;
        for (int i = 0; i < _spawnedObjects.Count; i++)
        {
            curPlatform = null;
            curPlatform = _spawnedObjects[i];
            SlowDownTrap slowdownPlatform = curPlatform.GetComponent<SlowDownTrap>();

            if (playerTransform == null)
            {
                playerTransform = curPlatform.transform;
                Debug.Log(this + " > CheckIfBehindTrigger > cat't find collapseTriggerTarget!");
            }

            // Example: with the player at x 10 and collapseOffset 1, objects left of x 9 are
            // marked; the Contains test keeps Collapse from being called again on later frames.
            if (curPlatform.transform.position.x < playerTransform.position.x - collapseOffset && !_platformsToCollapse.Contains(curPlatform))
            {
                if (slowdownPlatform != null)
                {
                    slowdownPlatform.Collapse();
                }
                // Added even when it is not a slow-down trap, so every object behind the player is
                // tested only once.
                _platformsToCollapse.Add(curPlatform);
            }
        }
    }

    protected override void DespawnHook(GameObject spawnedObject)
    {
        spawnedObject.GetComponent<TrapBehaviour>().Dispose();
        // Removing a delegate that is not subscribed does nothing in C#, so these repeated
        // removals are harmless.
        spawnedObject.GetComponent<TrapBehaviour>().DestroyEvent -= DespawnTrap;

        ExplosiveTrapBehaviour trapComponent = spawnedObject.GetComponent<ExplosiveTrapBehaviour>();
        if(trapComponent)
        {
            trapComponent.DestroyEvent -= DespawnTrap;
        }

        _platformsToCollapse.Remove(spawnedObject);
    }

    protected override void DisposeHook(GameObject spawnObject)
    {
        spawnObject.GetComponent<TrapBehaviour>().Dispose();
        spawnObject.GetComponent<TrapBehaviour>().DestroyEvent -= DespawnTrap;

        ExplosiveTrapBehaviour trapComponent = spawnObject.GetComponent<ExplosiveTrapBehaviour>();
        if (trapComponent)
        {
            trapComponent.DestroyEvent -= DespawnTrap;
        }

        _platformsToCollapse.Remove(spawnObject);
    }
    #endregion

    #endregion
}
