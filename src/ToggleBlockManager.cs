/*
 * Spawns toggle blocks through the SpawnManager base, configures them from their spawn points, and
 * flips triggered traps whose id matches a ToggleSwitch message. Each update first starts the
 * collapse of sliding or collapsing platforms the player has passed, then spawns. A destroyed
 * block raises DestroyEvent, which returns it to the pool and drops it from both lists.
 * InitializeHook must run first, as it creates the collapse list and makes the subscription.
 */
using UnityEngine;
using PathologicalGames;
using System.Collections.Generic;

public class ToggleBlockManager : SpawnManager
{
    private List<GameObject> _platformsToCollapse;

    public float collapseDelay = 0.2f;

    #region Custom Public Methods
    //------------------------------------------------------------------------------------------------------

    public override void InitializeHook()
    {
        _platformsToCollapse = new List<GameObject>();
        DataTransfer.DataRouter.SubscribeTo(DataTransfer.DataType.ToggleSwitch, TriggerActivated);
    }

    protected override void UpdateHook()
    {
        CheckIfBehindTrigger();
        Spawn();
    }

    protected override void DespawnHook(GameObject spawnedObject)
    {
        // Reuses DisposeHook for unsubscribing and disposing, then also clears the object from the
        // collapse list.
        DisposeHook(spawnedObject);
        _platformsToCollapse.Remove(spawnedObject);
    }

    protected override void SpawnHook(GameObject spawn, GameObject spawnPoint)
    {
        if(spawn.GetComponent<ToggleSlidingBehaviour>())
        {
            ToggleSlidingBehaviour platform = spawn.GetComponent<ToggleSlidingBehaviour>();
            platform.destructDelay = collapseDelay;
        }

        if(spawn.GetComponent<CollapsingBehavior>())
        {
            CollapsingBehavior platform = spawn.GetComponent<CollapsingBehavior>();
            // Restore runs on every spawn, since pooled instances are reused.
            platform.Restore();
            platform.destructDelay = collapseDelay;
        }

        ToggleSpawnPoint toggleSpawnPoint = spawnPoint.GetComponent<ToggleSpawnPoint>();

        if (toggleSpawnPoint)
        {
            // A toggle spawn point requires the prefab to have a ToggleBlockBehaviour; id and
            // starting toggle state are copied only onto triggered traps.
            spawn.GetComponent<ToggleBlockBehaviour>().stateTimeOut = toggleSpawnPoint.toggleTimeOut;
            TriggeredTrapBehaviour triggeredTrap = spawn.GetComponent<TriggeredTrapBehaviour>();

            if (triggeredTrap)
            {
                triggeredTrap.id = toggleSpawnPoint.id;
                triggeredTrap.toggled = toggleSpawnPoint.toggled;
            }
        }

        // Every spawned prefab must carry a ToggleBlockBehaviour, whose DestroyEvent leads to
        // DespawnTrap.
        spawn.GetComponent<ToggleBlockBehaviour>().Init();
        spawn.GetComponent<ToggleBlockBehaviour>().DestroyEvent += DespawnTrap;
    }

    private void DespawnTrap(ToggleBlockBehaviour sender)
    {
        // Unsubscribing before disposal and despawn keeps the pooled instance from calling back
        // into this manager after reuse.
        sender.DestroyEvent -= DespawnTrap;
        sender.Dispose();
        PoolManager.Pools[poolName].Despawn(sender.transform);
        _spawnedObjects.Remove(sender.gameObject);
        _platformsToCollapse.Remove(sender.gameObject);
    }

    /// <summary>
    /// Gets the prefab matching the spawn point's subtype. If no matching type is found, the default prefab will be used.
    /// </summary>
    protected override GameObject GetSpawnPrefab(Transform spawnPoint, List<PrefabItemInfo> inputSpawnItems)
    {
        GameObject prefab = defaultSpawnPrefab;
        PrefabItemInfo itemInfo = null;

        for (int i = 0; i < spawnItems.Count; i++)
        {
            // Takes the first item whose type equals the point's subtype; a point with no
            // ToggleSpawnPoint always gets the default prefab.
            if (spawnPoint.GetComponent<ToggleSpawnPoint>() &&  spawnItems[i].type == spawnPoint.GetComponent<ToggleSpawnPoint>().subtype)
            {
                itemInfo = spawnItems[i];
                prefab = itemInfo.item;
                break;
            }
        }

        return prefab;
    }

    void TriggerActivated()
    {
        // The switch message carries a string id, and every spawned trap with that id flips: two
        // traps with id x, toggled true and false, become false and true.
        string id = DataTransfer.DataRouter.GetData<string>(DataTransfer.DataType.ToggleSwitch);

        for(int i=0; i<_spawnedObjects.Count; i++)
        {
            GameObject trap = _spawnedObjects[i];
            TriggeredTrapBehaviour triggerComp = trap.GetComponent<TriggeredTrapBehaviour>();

            if(triggerComp && triggerComp.id == id)
            {
                triggerComp.Toggle(!triggerComp.toggled);
            }
        }
    }

    void CheckIfBehindTrigger()
    {
        GameObject curPlatform = null;
        for (int i = 0; i < _spawnedObjects.Count; i++)
        {
            curPlatform = null;
            curPlatform = _spawnedObjects[i];

            if (playerTransform == null)
            {
                playerTransform = curPlatform.transform;
                Debug.Log(this + " > CheckIfBehindTrigger > cat't find collapseTriggerTarget!");
            }

            // No offset applies here: an object counts as behind once its x is below the player's
            // x.
            if (curPlatform.transform.position.x < playerTransform.position.x && !_platformsToCollapse.Contains(curPlatform))
            {
                if (curPlatform.GetComponent<ToggleSlidingBehaviour>() != null)
                {
                    curPlatform.GetComponent<ToggleSlidingBehaviour>().Collapse();
                    // Only sliding or collapsing platforms join the list, so other objects behind
                    // the player are re-tested every frame with no effect.
                    _platformsToCollapse.Add(curPlatform);
                }
                else if (curPlatform.GetComponent<CollapsingBehavior>() != null)
                {
                    curPlatform.GetComponent<CollapsingBehavior>().StartCollapseCountdown();
                    _platformsToCollapse.Add(curPlatform);
                }
                else
                {
                }
            }
        }
    }

    protected override void DisposeHook(GameObject spawnObject)
    {
        // Runs the base disposal before detaching the handler and disposing the block.
        base.DisposeHook(spawnObject);
        spawnObject.GetComponent<ToggleBlockBehaviour>().DestroyEvent -= DespawnTrap;
        spawnObject.GetComponent<ToggleBlockBehaviour>().Dispose();
    }
    #endregion
}
