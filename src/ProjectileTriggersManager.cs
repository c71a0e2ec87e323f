/*
 * Places pooled trigger objects at spawn points as they come into camera view, using each point
 * once. When a trigger is entered, its own set of projectile spawn points is handed to a
 * ProjectileManager. The listener's spawnPoints array is replaced on every activation, so each
 * trigger decides where its wave comes from.
 */
using UnityEngine;
using System;

public class ProjectileTriggersManager : SpawnManager
{
    public ProjectileManager triggerListener;

    protected override void UpdateHook()
    {
        Spawn();
    }
    
    public override void Spawn()
    {
        Quaternion spawnRotation;
        GameObject triggerObject = null;

        for (int i = 0; i < spawnPoints.Length; i++)
        {
            triggerObject = null;

            var spawnPoint = spawnPoints[i];

            // Any collider on the spawn point itself is disabled on every pass, whether or not a
            // trigger is spawned.
            if (spawnPoint.GetComponent<Collider2D>())
            {
                spawnPoint.GetComponent<Collider2D>().enabled = false;
            }

            Vector3 pointWorldToViewport = gameCamera.WorldToViewportPoint(spawnPoint.position);
            
            if (gameCamera.rect.Contains(pointWorldToViewport) && !_usedSpawnPoints.Contains(spawnPoint))
            {
                spawnRotation = Quaternion.identity;

                triggerObject = PathologicalGames.PoolManager.Pools[poolName].Spawn(defaultSpawnPrefab.transform, spawnPoint.position, spawnRotation).gameObject;

                ProjectileTriggerBehaviour trigger = triggerObject.GetComponent<ProjectileTriggerBehaviour>();
                trigger.spawnPoints = spawnPoint.GetComponent<TriggerSpawnPoint>().spawnPoints;
                trigger.TriggerEnterEvent -= TriggerActivated;
                trigger.TriggerEnterEvent += TriggerActivated;
                trigger.Enable();

                _spawnedObjects.Add(triggerObject);
                _usedSpawnPoints.Add(spawnPoint);
            }
        }
    }

    void TriggerActivated(ProjectileTriggerBehaviour sender)
    {
        triggerListener.spawnPoints = sender.spawnPoints;
        triggerListener.TriggerActivated();
        // Unhooking and disabling let a trigger fire only once until Spawn hooks it again.
        sender.TriggerEnterEvent -= TriggerActivated;
        sender.Disable();
    }
    
    protected override void DisposeHook(GameObject spawnedObject)
    {
        // Re-enabled before base Dispose returns it to the pool, so a reused trigger starts out
        // enabled.
        var trigger = spawnedObject.GetComponent<ProjectileTriggerBehaviour>();
        trigger.Enable();
    }
}
