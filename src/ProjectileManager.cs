/*
 * Drives timed projectile waves. TriggerActivated puts an alarm marker on each current spawn point
 * and starts a delay timer. While the timer ticks, UpdateHook pins each marker to the screen edge
 * in line with its point. When time is up, the timer calls Spawn, then the countdown end event,
 * then marker removal. Spawn releases one pooled projectile per point from the top or right edge,
 * and each projectile reports back through DestroyEvent so it can return to the pool. A focus
 * message from the data router rescales the speed of every live projectile.
 */
using System.Collections.Generic;
using DataTransfer;
using UnityEngine;

public class ProjectileManager : SpawnManager, IDataObserver
{
    public GameObject gameScreen;
    public Transform target;
    public Marker3D alarmPrefab;

    public float speed;
    public float offset;
    public float offsetX;
    public float offsetY;
    public float spawnDelay;

    public float speedShiftPeriod;
    public float shiftedSpeed;

    /// <summary>
    /// Raised with no arguments when the delay starts and when it ends; either event may have no
    /// subscribers.
    /// </summary>
    public event SpawnCountdownDelegate SpawnCountdownStartEvent;
    public event SpawnCountdownDelegate SpawnCountdownEndEvent;

    protected List<Marker3D> _markers;
    protected Timer _delayTimer;

    /// <summary>
    /// _defaultSpeed is the inspector speed captured at initialization; SpeedShift blends from it
    /// and Dispose restores it.
    /// </summary>
    protected float _defaultSpeed;
    protected float _previousSpeed;

    public override void InitializeHook()
    {
        _delayTimer = new Timer();

        _delayTimer.SetTimeLimit = this.spawnDelay;
        // Spawn is subscribed before CountDownEnd and UnmarkSpawnPoints, so projectiles already
        // exist when the end event fires, and markers are removed last.
        _delayTimer.onTimeUp += Spawn;
        _delayTimer.onTimeUp += CountDownEnd;
        _delayTimer.onTimeUp += UnmarkSpawnPoints;

        _markers = new List<Marker3D>();

        _defaultSpeed = speed;
        DataTransfer.DataRouter.SubscribeTo(DataType.UnbreeakableFocusActivate, SpeedShift);
    }

    public void SpeedShift()
    {
        float focusTime = DataTransfer.DataRouter.GetData<float>(DataType.UnbreeakableFocusActivate);
        // Linear blend between the default and shifted speeds by the focus value: with default 4,
        // shifted 10 and focus 0.5 the result is 4 + 6 * 0.5 = 7. The value is stored in speed, so
        // later waves use it too.
        speed = _defaultSpeed + (shiftedSpeed - _defaultSpeed) * focusTime;
        SetSpeed(speed);
    }

    void SetSpeed(float speed)
    {
        GameObject projectileObject = null;
        ProjectileBehaviour projectile = null;
        for (int i = 0; i < _spawnedObjects.Count; i++)
        {
            projectileObject = null;
            projectile = null;

            projectileObject = _spawnedObjects[i];
            projectile = projectileObject.GetComponent<ProjectileBehaviour>();

            // Applies to every tracked projectile, including those from SpawnProjectilesUp and
            // SpawnProjectilesRight.
            projectile.ChangeSpeed(speed);
        }
    }

    protected override void UpdateHook()
    {
        if (_delayTimer.isTicking)
        {
            _delayTimer.TryTick();
            UpdateMarkers();
        }

        // Base Update also calls CheckOutOfScreen before this hook, so this manager runs the check
        // twice per frame.
        CheckOutOfScreen();
    }

    public virtual void TriggerActivated()
    {
        // Markers use whatever spawnPoints array is set at call time; ProjectileTriggersManager
        // replaces it just before calling this method.
        MarkSpawnPoints();
        StartDelay();
    }

    // Create markers in dedicated sets.
    void MarkSpawnPoints()
    {
        foreach (var point in spawnPoints)
        {
            CreateMarkerFor(point, alarmPrefab);
        }
    }
    
    // Create marker at spawn point.
    void CreateMarkerFor(Transform targetTransform, Marker3D customMarkerPrefab = null)
    {
        var newMarkerHolder = NGUITools.AddChild(gameScreen, customMarkerPrefab.gameObject);
        Marker3D newMarker = newMarkerHolder.GetComponent<Marker3D>();

        newMarker.targetTransform = targetTransform;
        _markers.Add(newMarker);
    }

    void UnmarkSpawnPoints()
    {
        Marker3D marker;
        // The loop counts down from the starting size but always takes index 0, so every marker is
        // destroyed and the list ends empty.
        for (int i = _markers.Count; i-- > 0;)
        {
            marker = null;
            marker = _markers[0];
            _markers.RemoveAt(0);
            Destroy(marker.gameObject);
        }
    }

    void UpdateMarkers()
    {
        Marker3D marker;
        // The view's top right corner in world space; markers sit on its top edge for vertical
        // points or its right edge for horizontal ones, shifted by offsetY or offsetX.
        Vector3 camRectTopRight = gameCamera.ViewportToWorldPoint(new Vector3(1f, 1f, 0f));
        for (int i = 0; i < _markers.Count; i++)
        {
            marker = null;
            marker = _markers[i];
            var spawnPoint = marker.targetTransform;

            Vector3 pointPosition = Vector3.zero;
            // Compare layer types to get marker position.
            if (spawnPoint.GetComponent<ProjectileSpawnPoint>().direction == ProjectileSpawnDirection.Vertical)
            {
                // If vertical > get point x and cam top y.
                pointPosition = new Vector3(spawnPoint.position.x, camRectTopRight.y + offsetY, 0f);
            }
            else
            {
                // If horizontal workflow > get cam pos x and point y.
                pointPosition = new Vector3(camRectTopRight.x + offsetX, spawnPoint.position.y, 0f);
            }

            marker.UpdateByPosition(pointPosition);
        }
    }
    
    public void StartDelay()
    {
        _delayTimer.StartTimer();
        CountDownStart();
    }

    void CountDownStart()
    {
        if(SpawnCountdownStartEvent != null)
        {
            SpawnCountdownStartEvent();
        }
    }

    void CountDownEnd()
    {
        if (SpawnCountdownEndEvent != null)
        {
            SpawnCountdownEndEvent();
        }
    }

    public override void Spawn()
    {
        Quaternion spawnRotation;
        ProjectileBehaviour projectile = null;
        GameObject projectileObject = null;

        // Unlike the markers, projectiles start exactly on the edge, with no offset.
        Vector3 camRectTopRight = gameCamera.ViewportToWorldPoint(new Vector3(1f, 1f, 0f));

        for(int i = 0; i < spawnPoints.Length; i++)
        {
            projectileObject = null;
            projectile = null;

            var spawnPoint = spawnPoints[i];

            Vector3 spawnPosition = Vector3.zero;
            // Compare layer types to get spawn position.
            if(spawnPoint.GetComponent<ProjectileSpawnPoint>().direction == ProjectileSpawnDirection.Vertical)
            {
                // If vertical > get point x and top y.
                spawnPosition = new Vector3(spawnPoint.position.x, camRectTopRight.y, 0f);
                // A -180 degree Z rotation points the local up axis downward, so vertical
                // projectiles travel down the screen.
                spawnRotation = Quaternion.Euler(0f, 0f, -180f);
            }
            else
            {
                // If horizontal workflow > get camera x and point y.
                spawnPosition = new Vector3(camRectTopRight.x, spawnPoint.position.y, 0f);
                // A 90 degree Z rotation turns local up to point left, so horizontal projectiles
                // travel from right to left.
                spawnRotation = Quaternion.Euler(0f, 0f, 90f);
            }

            // Pool prefab.
            projectileObject = PathologicalGames.PoolManager.Pools[poolName].Spawn(defaultSpawnPrefab.transform, spawnPosition, spawnRotation).gameObject;

            projectile = projectileObject.GetComponent<ProjectileBehaviour>();
            projectile.Init();
            projectile.speed = speed;
            // Removing before adding keeps a single Despawn handler on a pooled projectile that
            // was used before.
            projectile.DestroyEvent -= Despawn;
            projectile.DestroyEvent += Despawn;
            projectile.SetDirection(projectileObject.transform.up);
            projectile.Release();

            _spawnedObjects.Add(projectileObject);
        }
    }

    // From game world up.
    public void SpawnProjectilesUp(int count)
    {
        GameObject projectileObject = null;

        Vector2 camRectTopCenter = gameCamera.ViewportToWorldPoint(new Vector3(0.5f, 1f, 0f));
        Vector2 pos = new Vector2(target.position.x, camRectTopCenter.y);
        float dir = 0f;
        for (int i = 0; i < count; i++)
        {
            if (i % 2 == 0)
            {
                dir = 1f;
            }
            else
            {
                dir = -1f;
            }

            // Alternates sides of the target with a growing spread: with offset 2, the x offsets
            // for i = 0 to 3 are 0, -2, +4 and -6.
            pos = new Vector2(target.position.x + (offset * i * dir), camRectTopCenter.y);
            projectileObject = PathologicalGames.PoolManager.Pools[poolName].Spawn(defaultSpawnPrefab.transform, pos, Quaternion.Euler(0f, 0f, -180f)).gameObject;

            _spawnedObjects.Add(projectileObject);
        }
    }

    // From game world right.
    public void SpawnProjectilesRight(int count)
    {
        GameObject projectileObject = null;

        Vector2 camRectRightCenter = gameCamera.ViewportToWorldPoint(new Vector3(1f, 0.5f, 0f));
        Vector2 pos = new Vector2(camRectRightCenter.x, target.position.y);
        float dir = 0f;
        for (int i = 0; i < count; i++)
        {
            if (i % 2 == 0)
            {
                dir = 1f;
            }
            else
            {
                dir = -1f;
            }

            // pos.y builds on its previous value but still alternates around the target: with
            // offset 2, the y offsets for i = 0 to 3 are 0, -2, +2 and -4.
            pos = new Vector2(camRectRightCenter.x, pos.y + (offset * i * dir));
            projectileObject = PathologicalGames.PoolManager.Pools[poolName].Spawn(defaultSpawnPrefab.transform, pos, Quaternion.Euler(0f, 0f, 90f)).gameObject;

            _spawnedObjects.Add(projectileObject);
        }
    }

    void Despawn(ProjectileBehaviour sender)
    {
        GameObject spawnedObject = null;
        List<GameObject> spawned = _spawnedObjects;
        for (int i = 0; i < spawned.Count; i++)
        {
            spawnedObject = null;
            spawnedObject = spawned[i];
            // The loop stops at the first match, so only the sender's own object is removed and
            // pooled.
            if (spawnedObject != sender.gameObject)
                continue;

            _spawnedObjects.RemoveAt(i);
            PathologicalGames.PoolManager.Pools[poolName].Despawn(spawnedObject.transform);
            break;
        }
    }

    public override void Dispose()
    {
        // Base Dispose first pools every tracked projectile; then the delay timer is reset, the
        // markers are cleared and the speed returns to its initial value.
        base.Dispose();
        _delayTimer.Reset();
        UnmarkSpawnPoints();
        speed = _defaultSpeed;

        DataTransfer.DataRouter.UnsubscribeFrom(DataType.UnbreeakableFocusActivate, SpeedShift);
    }

    public delegate void SpawnCountdownDelegate();
}
