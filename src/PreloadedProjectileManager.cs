/*
 * Arms projectile spawn points when the data router reports a trigger, instead of spawning from
 * the scene directly. Each unarmed point whose id matches the message gets an on-screen marker, a
 * prefab chosen by its subtype and the player as its target. The point then raises spawn and
 * despawn events that keep _spawnedObjects in step. A disarm message cancels armed points with
 * that id. The inherited per-frame out-of-screen check still despawns tracked projectiles, and
 * DespawnHook then removes them from their point as well.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using DataTransfer;

public class PreloadedProjectileManager : SpawnManager
{
    public float offsetX;
    public float offsetY;
    public float speedChangeRatio = 0.5f;
    public Marker3D markerPrefab;
    public GameObject gameScreen;

    private List<ProjectileSpawnPoint> _armedSpawnPoints;

    public override void InitializeHook()
    {
        // InitializeHook runs from MainInitialize, so these subscriptions exist only after that
        // call; Dispose removes them.
        DataTransfer.DataRouter.SubscribeTo(DataType.ProjectileTriggered, TriggerActivated);
        DataTransfer.DataRouter.SubscribeTo(DataType.ProjectileDisarmed, TriggerDeactivated);

        for (int i = 0; i < spawnPoints.Length; i++)
        {
            var projectileSpawnPoint = spawnPoints[i].GetComponent<ProjectileSpawnPoint>();
            projectileSpawnPoint.Init();
        }
    }

    void TriggerActivated()
    {
        // The id is read from the router for this data type rather than passed in as an argument.
        string triggeredId = DataTransfer.DataRouter.GetData<string>(DataType.ProjectileTriggered);

        for (int i = 0; i < spawnPoints.Length; i++)
        {
            var spawnPoint = spawnPoints[i];
            ProjectileSpawnPoint point = spawnPoint.GetComponent<ProjectileSpawnPoint>();
            // Armed points are skipped, so a repeated trigger for the same id does not add a
            // second marker or arm the point again.
            if (point.id == triggeredId && !point.armed)
            {
                // Create a marker.
                GameObject newMarker = NGUITools.AddChild(gameScreen, markerPrefab.gameObject);
                Marker3D marker = newMarker.GetComponent<Marker3D>();
                marker.targetTransform = point.transform;

                // Find a prefab corresponding to projectile type.
                PrefabItemInfo prefabInfo = null;
                for (int j = 0; j < spawnItems.Count; j++)
                {
                    // The first spawn item whose type equals the point's subtype is used; later
                    // matches are ignored.
                    if (spawnItems[j].type == spawnPoint.GetComponent<ProjectileSpawnPoint>().subType)
                    {
                        prefabInfo = spawnItems[j];
                        break;
                    }
                }

                if (prefabInfo == null)
                {
                    Debug.LogError("Projectile manager > cant find projectile prefab.");
                    // This leaves the whole method, so later spawn points with the same id are not
                    // armed on this trigger.
                    return;
                }

                // Assign a prefab to a spawn point.
                point.projectilePrefab = prefabInfo.item.GetComponent<ProjectileBehaviour>();

                point.PrepareRelease(marker);
                // Unsubscribing before subscribing keeps exactly one handler on a point that is
                // armed again after a cancel or reset.
                point.SpawnEvent -= OnProjectileSpawned;
                point.SpawnEvent += OnProjectileSpawned;
                point.DespawnEvent -= OnProjectileDespawned;
                point.DespawnEvent += OnProjectileDespawned;
                point.SetTarget(playerTransform);
            }
        }
    }

    void TriggerDeactivated()
    {
        string disarmedId = DataTransfer.DataRouter.GetData<string>(DataType.ProjectileDisarmed);

        for (int i = 0; i < spawnPoints.Length; i++)
        {
            var spawnPoint = spawnPoints[i];
            ProjectileSpawnPoint point = spawnPoint.GetComponent<ProjectileSpawnPoint>();
            if (point.id == disarmedId && point.armed)
            {
                point.CancelRelease();
                // DespawnEvent stays hooked, so projectiles this point has already released still
                // leave _spawnedObjects when they despawn.
                point.SpawnEvent -= OnProjectileSpawned;
            }
        }
    }

    void OnProjectileSpawned(GameObject projectile)
    {
        _spawnedObjects.Add(projectile);
    }

    void OnProjectileDespawned(GameObject projectile)
    {
        _spawnedObjects.Remove(projectile);
    }

    protected override void DespawnHook(GameObject spawnedObject)
    {
        base.DespawnHook(spawnedObject);

        // Any spawn point that owns the despawned projectile also drops it from its own list, so
        // the points and the manager agree.
        for (int i = 0; i < spawnPoints.Length; i++)
        {
            var spawnPoint = spawnPoints[i];
            var point = spawnPoint.GetComponent<ProjectileSpawnPoint>();

            if (point.SpawnedProjectiles.Contains(spawnedObject.GetComponent<ProjectileBehaviour>()))
            {
                point.RemoveProjectile(spawnedObject.GetComponent<ProjectileBehaviour>());
            }
        }
    }

    /// <summary>
    /// Left empty so the base per-point spawning never runs; projectiles appear only through spawn
    /// point events.
    /// </summary>
    public override void Spawn()
    {
    }
    
    protected override void UpdateHook()
    {
    }

    public override void ResetToLastRecord()
    {
        base.ResetToLastRecord();

        for (int i = 0; i < spawnPoints.Length; i++)
        {
            var spawnPoint = spawnPoints[i];
            ProjectileSpawnPoint point = spawnPoint.GetComponent<ProjectileSpawnPoint>();

            // Every point is cancelled and unhooked whether or not it is armed, after the base
            // call has already despawned the tracked objects.
            point.CancelRelease();
            point.SpawnEvent -= OnProjectileSpawned;
            point.DespawnEvent -= OnProjectileDespawned;
        }
    }

    public override void Dispose()
    {
        // A null list means MainInitialize never ran, so there are no subscriptions to remove.
        if (_spawnedObjects == null)
            return;

        DataTransfer.DataRouter.UnsubscribeFrom(DataType.ProjectileTriggered, TriggerActivated);
        DataTransfer.DataRouter.UnsubscribeFrom(DataType.ProjectileDisarmed, TriggerDeactivated);

        for (int i = 0; i < spawnPoints.Length; i++)
        {
            var spawnPoint = spawnPoints[i];
            var point = spawnPoint.GetComponent<ProjectileSpawnPoint>();
            point.Dispose();
        }

        spawnPoints = null;
        _spawnedObjects.Clear();
    }
}
