/*
 * Base for managers that place pooled objects at scene spawn points as the camera reaches them and
 * remove them again later. MainInitialize must run first, either from Start when autoinit is set
 * or from outside; it creates the tracking lists and calls InitializeHook. Each frame, Update
 * despawns objects left of or below the view by more than the despawn offsets, then runs the
 * subclass UpdateHook, which usually calls Spawn. Virtual hooks let subclasses change prefab
 * choice, object creation and per-object setup or teardown. Dispose and ResetToLastRecord clear
 * everything.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public abstract class SpawnManager : MonoBehaviour
{
    public Camera gameCamera;
    public Transform playerTransform;
    public GameObject defaultSpawnPrefab;
    public bool autoinit;

    /// <summary>
    /// Name of the PoolManager pool that every spawn and despawn in this class goes through.
    /// </summary>
    public String poolName = Prefs.POOL_DUMMY;

    [Header("Spawn lists")]
    public List<PrefabItemInfo> spawnItems;
    public Transform[] spawnPoints;

    [Header("Screen offsets")]
    public float spawnOffsetX;
    public float spawnOffsetY;
    public float despawnOffsetX;
    public float despawnOffsetY;
    private float _defaultOffsetX;

    /// <summary>
    /// _spawnedObjects holds the live pooled objects; _usedSpawnPoints holds points that have
    /// already spawned, so each spawns once until ResetToLastRecord clears it.
    /// </summary>
    protected List<GameObject> _spawnedObjects;
    protected List<Transform> _usedSpawnPoints;

    protected Vector3 _recordingStartPoint;
    protected Vector3 _recordingEndPoint;

    private void Start()
    {
        if(autoinit)
        {
            MainInitialize();
        }
    }

    private void Update()
    {
        CheckOutOfScreen();
        UpdateHook();
    }

    protected abstract void UpdateHook();

    void FindSpawnPoints()
    {
        GameObject.FindObjectsOfType<SpawnPoint>();
    }

    public void MainInitialize()
    {
        // The camera is taken from Camera.main here, replacing any value set in the inspector.
        gameCamera = Camera.main;

        _spawnedObjects = new List<GameObject>();
        _usedSpawnPoints = new List<Transform>();

        InitializeHook();
    }

    // Used to initialize game obejcts which are not installed in place.
    public virtual void InitializeHook()
    {
    }
    
    // Spawn by spawn point scene data.
    public virtual void Spawn()
    {
        GameObject spawnedObject = null;

        for (int i = 0; i < spawnPoints.Length; i++)
        {
            spawnedObject = null;

            Transform spawnPoint = spawnPoints[i];

            if (spawnPoint.GetComponent<Collider2D>())
            {
                spawnPoint.GetComponent<Collider2D>().enabled = false;
            }

            // A point is tested at two spots: the point itself, and the point shifted left by the
            // X offsets and down by spawnOffsetY. It spawns if either spot lies inside the camera
            // viewport rect. For example, point x 20 with X offsets totalling 5 is tested at x 20
            // and x 15.
            Vector3 pointMinPos = new Vector3(spawnPoint.position.x - (_defaultOffsetX + spawnOffsetX),
                                         spawnPoint.position.y - spawnOffsetY,
                                         spawnPoint.position.z);

            Vector3 pointMaxPos = new Vector3(spawnPoint.position.x,
                                         spawnPoint.position.y,
                                         spawnPoint.position.z);

            Vector3 viewPortMinPos = gameCamera.WorldToViewportPoint(pointMinPos);
            Vector3 viewPortMaxPos = gameCamera.WorldToViewportPoint(pointMaxPos);
            if (!gameCamera.rect.Contains(viewPortMinPos))
            {
                if (!gameCamera.rect.Contains(viewPortMaxPos))
                {
                    continue;
                }
            }

            if (!_usedSpawnPoints.Contains(spawnPoint))
            {
                var prefab = GetSpawnPrefab(spawnPoint, spawnItems);

                spawnedObject = GetSpawnObject(prefab, spawnPoint.position, spawnPoint.rotation);
                // Both overloads run; the second also receives the spawn point's GameObject.
                SpawnHook(spawnedObject);
                SpawnHook(spawnedObject, spawnPoint.gameObject);

                _spawnedObjects.Add(spawnedObject);
                // Marking the point as used stops it from spawning again on later frames.
                _usedSpawnPoints.Add(spawnPoint);
            }
        }
    }

    // Override this function if you want set custom spawn prefab.
    protected virtual GameObject GetSpawnPrefab(Transform spawnPoint, List<PrefabItemInfo> inputSpawnItems)
    {
        return defaultSpawnPrefab;
    }

    // Override this function if spawn objects spawned in custom way.
    protected virtual GameObject GetSpawnObject(GameObject prefab, Vector3 position, Quaternion rotation)
    {
        return PathologicalGames.PoolManager.Pools[poolName].Spawn(prefab.transform, position, rotation).gameObject;
    }

    // Use for customize spawning.
    protected virtual void SpawnHook(GameObject spawn)
    {

    }

    protected virtual void SpawnHook(GameObject spawn, GameObject spawnPoint)
    {

    }
    
    // Despawn object if its position offset by predefined screen offsets and prefab type.
    protected virtual void CheckOutOfScreen()
    {
        if (_spawnedObjects == null)
            return;

        if (_spawnedObjects.Count > 0)
        {
            GameObject spawnedObject = null;
            // Only the left and bottom edges are checked, so objects to the right of or above the
            // view are kept.
            Vector2 camRectBottomLeft = gameCamera.ViewportToWorldPoint(new Vector3(0f, 0f, 0f));
            List<GameObject> spawned = _spawnedObjects;
            for (int i = 0; i < spawned.Count; i++)
            {
                spawnedObject = null;
                spawnedObject = spawned[i];
                if ((spawnedObject.transform.position.x < camRectBottomLeft.x - despawnOffsetX) || (spawnedObject.transform.position.y < camRectBottomLeft.y - despawnOffsetY))
                {
                    // DespawnHook runs while the object is still tracked and before it goes back
                    // to the pool.
                    DespawnHook(spawnedObject);
                    _spawnedObjects.RemoveAt(i);
                    // Stepping back keeps the index on the element that moved into the removed
                    // slot.
                    i--;
                    PathologicalGames.PoolManager.Pools[poolName].Despawn(spawnedObject.transform);
                }
            }
        }
    }

    // Use for customized despawn hook for every despawned prefab.
    // Called for every object despawned outside game screen.
    // Called for every object despawned by ResetToLastRecord() function.
    protected virtual void DespawnHook(GameObject spawnedObject)
    {

    }

    // Use for clean up level.
    public virtual void Dispose()
    {
        if (_spawnedObjects == null)
            return;

        if (_spawnedObjects.Count > 0)
        {
            GameObject spawnedObject = null;
            List<GameObject> spawned = _spawnedObjects;
            // The count is fixed up front and index 0 is removed on each pass, so the list ends
            // empty; DisposeHook sees each object before it is pooled.
            for (int i = spawned.Count, j = 0; j < i; j++)
            {
                spawnedObject = null;
                spawnedObject = spawned[0];

                DisposeHook(spawnedObject);

                _spawnedObjects.RemoveAt(0);
                PathologicalGames.PoolManager.Pools[poolName].Despawn(spawnedObject.transform);
            }
        }
    }

    // Use for customized dispose hook for every active prefab.
    protected virtual void DisposeHook(GameObject spawnObject)
    {

    }

    // Used by progress bar.
    // Progress bar widget can't work with spawned object conteiner cause it 'generic list'. 
    // So progress widget uses public methods to get objects which change themselves.
    public List<GameObject> GetSpawnedObjects()
    {
        // Returns the live list itself, so the caller sees later spawns and despawns.
        return _spawnedObjects;
    }

    #region Unit tests
    // Get level portion start and end points.
    public void StartRecording()
    {
        FindStartPoint(ref _recordingStartPoint);
    }

    public void StopRecording()
    {
        FindEndPoint(ref _recordingEndPoint);
    }

    // Despawn every spawned object.
    // Reset used spawn points collection.
    public virtual void ResetToLastRecord()
    {
        if (_usedSpawnPoints == null)
            return;

        // Clearing the used points lets every spawn point spawn again on the next Spawn pass.
        _usedSpawnPoints.Clear();

        if (_spawnedObjects.Count > 0)
        {
            GameObject spawnedObject = null;
            for (int i = _spawnedObjects.Count, j = 0; j < i; j++)
            {
                spawnedObject = _spawnedObjects[0];

                // Unlike Dispose, this path calls DespawnHook, not DisposeHook.
                DespawnHook(spawnedObject);

                _spawnedObjects.RemoveAt(0);
                PathologicalGames.PoolManager.Pools[poolName].Despawn(spawnedObject.transform);
            }
        }
    }

    void FindStartPoint(ref Vector3 startPoint)
    {
        if (_spawnedObjects == null)
            return;

        // Starts at the left middle of the view minus the spawn offsets, then moves to any tracked
        // object further left, so the result is the leftmost of these positions.
        startPoint = gameCamera.ViewportToWorldPoint(new Vector3(0f, 0.5f, 0f)) - new Vector3(spawnOffsetX, spawnOffsetY, 0f);
        for (int i = 0; i < _spawnedObjects.Count; i++)
        {
            if (_spawnedObjects[i].transform.position.x < startPoint.x)
            {
                startPoint = _spawnedObjects[i].transform.position;
            }
        }
    }

    void FindEndPoint(ref Vector3 endPoint)
    {
        if (_spawnedObjects == null)
            return;
        // Mirrors FindStartPoint: starts at the right middle plus the despawn offsets and is
        // replaced by any tracked object further right.
        endPoint = gameCamera.ViewportToWorldPoint(new Vector3(1f, 0.5f, 0f)) + new Vector3(despawnOffsetX, despawnOffsetY, 0f);
        for (int i = 0; i < _spawnedObjects.Count; i++)
        {
            if (_spawnedObjects[i].transform.position.x > endPoint.x)
            {
                endPoint = _spawnedObjects[i].transform.position;
            }
        }
    }


    #endregion
}

/// <summary>
/// Pairs an item type with the object to spawn for it; Serializable lets Unity show it in the
/// inspector.
/// </summary>
[Serializable]
public class SpawnItemInfo
{
    public CustomItemType type;
    public GameObject spawnObject;
}
