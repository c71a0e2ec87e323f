/*
 * Spawns a short burst of screen splat effects whenever SightDebuff data is routed. A SightDebuff
 * notification loads the splat counter and starts a timer that Update ticks each frame. Each
 * time-up spawns one pooled splat at a random spot toward the upper right of the view, then
 * restarts the timer until the counter reaches zero. Each splat returns to the pool through its
 * DestroyEvent, and it is removed from the spawned list at the same time.
 */
using UnityEngine;
using System;
using PathologicalGames;
using System.Collections.Generic;
using DataTransfer;

public class CameraEffectsManager : SpawnManager {

    public Transform[] vfxPrefabs;
    public float delayBwSplats = 0.2f;
    public int splatsCount = 3;
    /// <summary>
    /// Minimum world distance between two consecutive splat positions; GenerateSpawnPosition draws
    /// again while a new point is closer than this.
    /// </summary>
    public float safeDist = 4f;

    Timer _splatTimer;
    /// <summary>
    /// Splats still due in the current burst; it is decremented after each spawn.
    /// </summary>
    int _splatsToSpawn;
    Vector3 _lastPosition;

    void Start()
    {
        MainInitialize();
    }
    public override void InitializeHook()
    {
        base.InitializeHook();
        DataRouter.SubscribeTo(DataType.SightDebuff, StartSplatCountDown);
        _splatTimer = new Timer();
        // The float is passed by value here, so changing delayBwSplats afterwards does not change
        // the interval of this timer.
        _splatTimer.SetTimeLimit = delayBwSplats;
        _splatTimer.onTimeUp += SplatTimeUp;
    }

    void SplatTimeUp() {
        SpawnVFX();
        RestartSpawnCountDown();
    }
	
    protected override void UpdateHook()
    {
    }

    void StartSplatCountDown()
    {
        _splatsToSpawn = splatsCount;
        _splatTimer.StartTimer();
    }
    void RestartSpawnCountDown()
    {
        // With splatsCount 3 the counter goes 3, 2, 1, 0 across three time-ups, giving three
        // splats spaced delayBwSplats apart; at 0 the timer is not restarted.
        _splatsToSpawn--;

        if (_splatsToSpawn != 0)
        {
            _splatTimer.ResetToBegin();
            _splatTimer.StartTimer();
        }
    }

    void Update()
    {
        _splatTimer.TryTick();
    }

    void SpawnVFX()
    {        
        // Integer Random.Range excludes its upper bound, so any prefab index from 0 to Length-1
        // can be chosen.
        Transform spawned = PoolManager.Pools[poolName].Spawn(vfxPrefabs[UnityEngine.Random.Range(0, vfxPrefabs.Length)], GenerateSpawnPosition(), Quaternion.identity);
        SplatBehaviour splat = spawned.GetComponent<SplatBehaviour>();
        splat.Init();
        splat.Show();
        // DespawnVFX removes this handler again, so the handler is attached once per spawn of a
        // pooled splat.
        splat.DestroyEvent += DespawnVFX;
        _spawnedObjects.Add(spawned.gameObject);
    }

    Vector3 GenerateSpawnPosition()
    {
        // The two viewport corners span x 0.5 to 0.85 and y 0.25 to 0.85 of the view; the drawn
        // point gets z 0 from the two-argument constructor.
        Vector3 topPoint = Camera.main.ViewportToWorldPoint(new Vector3(0.85f, 0.85f));
        Vector3 bottomPoint = Camera.main.ViewportToWorldPoint(new Vector3(0.5f, 0.25f));

        Vector3 position = new Vector3(UnityEngine.Random.Range(bottomPoint.x, topPoint.x), UnityEngine.Random.Range(bottomPoint.y, topPoint.y));
        // A point too close to the previous splat is discarded and drawn again recursively; only
        // the accepted point becomes the new reference.
        if (Vector3.Distance(position, _lastPosition) < safeDist)
        {
            position = GenerateSpawnPosition();
        }

        _lastPosition = position;

        return position;
    }

    void DespawnVFX(Transform vfxTransform)
    {
        vfxTransform.GetComponent<SplatBehaviour>().DestroyEvent -= DespawnVFX;
        vfxTransform.GetComponent<SplatBehaviour>().Dispose();
        PoolManager.Pools[poolName].Despawn(vfxTransform);
        if (_spawnedObjects.Contains(vfxTransform.gameObject))
        {
            _spawnedObjects.Remove(vfxTransform.gameObject);
        }
    }
    protected override void DisposeHook(GameObject spawnObject)
    {
        base.DisposeHook(spawnObject);
        spawnObject.GetComponent<SplatBehaviour>().DestroyEvent -= DespawnVFX;
        spawnObject.GetComponent<SplatBehaviour>().Dispose();
        DataRouter.UnsubscribeFrom(DataType.SightDebuff, StartSplatCountDown);
    }
}
