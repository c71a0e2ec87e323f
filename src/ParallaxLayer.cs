/*
 * Holds one parallax layer's settings and the background pieces spawned for it from the
 * backgrounds pool. ParallaxManager sets holder and calls CalculateSize, then spawns pieces with
 * SpawnObject and retires them with DestroyObject followed by ClearDespawned. Dispose returns
 * every live piece to the pool.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class ParallaxLayer
{
	public List<GameObject> layerObjects;
		
	public float distance;

	public Vector2 offsetBetweenItems = Vector2.right;
	public int sortingOrder;
	public bool active = true;

	[Header("Size")]
	public bool manualSize;
	public float size;

	public Vector2 range;

	public CustomItemType layerType;

	[Header("Offset")]
	public Vector2 offset;
	public bool randomOffsetBetweenItems;

	private List<GameObject> _spawnedObjects = new List<GameObject>();
	private List<GameObject> _despawnedObjects = new List<GameObject>();
	private  List<GameObject> _uniqueSpawnedObject = new  List<GameObject>();

	public GameObject holder {get;set;}
	public float sizeX { get;set; }
	public float prevTargetPosX;

	/// <summary>
	/// Works out the width of one section: the manual size if set, or else the rendered width of
	/// the first prefab, which then needs a SpriteRenderer.
	/// </summary>
	public void CalculateSize()
	{
		if (manualSize) 
		{
			sizeX = size;
		} 
		else 
		{
			sizeX = layerObjects[0].GetComponent<SpriteRenderer>().bounds.size.x;
		}
	}

	public void SpawnObject(float x, float y)
	{
		GameObject nextItem = GetItem ();

		nextItem = PathologicalGames.PoolManager.Pools[Prefs.POOL_BACKGROUNDS].Spawn(nextItem.transform).gameObject;

		nextItem.transform.position = new Vector3 (x, y, 0);
		nextItem.transform.parent = holder.transform;

		spawnedObjects.Add (nextItem);
	}
		
	/// <summary>
	/// Picks at random without repeats, so each prefab is used once before any comes back. With A,
	/// B and C, three spawns give each of them once in random order, and then the used set resets.
	/// </summary>
	private GameObject GetItem()
	{
		List<GameObject> unusedObjects = new List<GameObject> ();
		foreach (var item in layerObjects) {
			if (!_uniqueSpawnedObject.Contains (item)) {
				unusedObjects.Add (item);
			}
		}

		if (unusedObjects.Count == 0) {
			_uniqueSpawnedObject.Clear ();
			return GetItem ();
		}

		GameObject chosenItem = unusedObjects[Random.Range(0, unusedObjects.Count)];
		_uniqueSpawnedObject.Add (chosenItem);
		return chosenItem;
	}
		
	public List<GameObject> spawnedObjects
	{
		get {
			return _spawnedObjects;
		}
		set {
			_spawnedObjects = value;
		}
	}

	/// <summary>
	/// Removal is deferred: the piece leaves the live list now but goes back to the pool only when
	/// ClearDespawned runs.
	/// </summary>
	public void DestroyObject(GameObject layerObject)
	{
		_despawnedObjects.Add (layerObject);
		_spawnedObjects.Remove(layerObject);
	}

	public void ClearDespawned()
	{
		while (_despawnedObjects.Count > 0)
		{
			GameObject item = _despawnedObjects[0];
			_despawnedObjects.RemoveAt (0);

			PathologicalGames.PoolManager.Pools[Prefs.POOL_BACKGROUNDS].Despawn (item.transform);
		}
	}

	public void Dispose()
	{
		while (_spawnedObjects.Count > 0)
		{
			GameObject item = _spawnedObjects[0];
			_spawnedObjects.RemoveAt (0);

			item.transform.parent = PathologicalGames.PoolManager.Pools[Prefs.POOL_BACKGROUNDS].transform;

			PathologicalGames.PoolManager.Pools[Prefs.POOL_BACKGROUNDS].Despawn (item.transform);
		}
	}
}
