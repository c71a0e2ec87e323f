/*
 * Spawns and recycles the sprite objects of one background layer through a SpawnPool. Items are
 * picked at random from layerObjects, and none repeats until every entry has been used.
 * NextUniqueItem holds its pick until a spawn consumes it, so a size query and the spawn that
 * follows refer to the same item. Items are retired either at once (DespawnOldest) or deferred
 * (DestroyObject, then ClearDespawned), and Init must run first so the pool is set.
 */
using System.Collections.Generic;
using PathologicalGames;
using UnityEngine;

[System.Serializable]
public class BackgroundLayer
{
	public string name;
	
	public List<GameObject> layerObjects;

	public bool active = true;
	
	public GameObject holder { get; set; }
	
	public float distance;
	public int sortingOrder;
	
	public Transform parentLayer;
	
	public SpawnPool pool;
	
	[Header("Size")]
	public bool manualSize;
	
	public float size;
	
	public float sizeX { get; set; }

	public BackgroundLayerType layerType;

	[Header("Offset")]
	public Vector2 offsetFromCenterMin;
	public Vector2 offsetFromCenterMax;
	public bool randomOffsetBetweenItems;

	public Vector2 offsetBetweenItems = Vector2.right;
	public Vector2 despawnOffset = Vector2.right;

	private List<GameObject> _spawnedObjects = new List<GameObject>();
	private List<GameObject> _despawnedObjects = new List<GameObject>();
	private List<GameObject> _uniqueSpawnedObjects = new List<GameObject>();

	private GameObject _uniqueItemToSpawn;
	private GameObject _lastSpawnedItem;

	public void Init()
	{
		// Keeps a pool that is already assigned; otherwise takes the shared backgrounds pool.
		pool = pool ?? PoolManager.Pools[Prefs.POOL_BACKGROUNDS];
	}
	

	public void CalculateSize()
	{
		if (manualSize)
		{
			this.sizeX = this.size;
		}
		else
		{
			// Needs at least one entry in layerObjects that has a SpriteRenderer, and only the
			// first entry's width is used.
			this.sizeX = this.layerObjects[0].GetComponent<SpriteRenderer>().bounds.size.x;
		}
	}

	private void SpawnObjectAt(float x, float y)
	{
		GameObject nextItem = NextUniqueItem;
		
		// NextUniqueItem still returns the cached pick here, so the item recorded as used is the
		// one being spawned.
		_uniqueSpawnedObjects.Add(NextUniqueItem);

		// Clearing the cache makes the next read of NextUniqueItem choose a new item.
		_uniqueItemToSpawn = null;
		_lastSpawnedItem = nextItem;

		nextItem = this.pool.Spawn(nextItem.transform).gameObject;
		nextItem.transform.position = new Vector3(
			x,
			y,  
			0
		);

		nextItem.transform.parent = parentLayer ?? holder.transform;
		this.spawnedObjects.Add(nextItem);
	}

	public void SpawnObjectAt(float x)
	{
		// x is a left reference such as GetLayerRightEdge, and the item's centre goes half its
		// width further plus the gap. Example: an edge at 10, a width of 4 and a gap of 1 give a
		// centre of 13.
		var newX = x + GetNextItemSize.x / 2 + offsetBetweenItems.x;
		var randomY = Random.Range(offsetFromCenterMin.y, offsetFromCenterMax.y);
		SpawnObjectAt(newX, randomY);
		
	}

	private GameObject GetItem()
	{
		_uniqueSpawnedObjects.Add(NextUniqueItem);

		return _uniqueSpawnedObjects[_uniqueSpawnedObjects.Count - 1];
	}

	public GameObject NextUniqueItem
	{
		get
		{
			if (_uniqueItemToSpawn != null)
			{
				return _uniqueItemToSpawn;
			}

			List<GameObject> unusedObjects = new List<GameObject>();

			foreach(GameObject layerObject in layerObjects)
			{
				if (!_uniqueSpawnedObjects.Contains(layerObject))
				{
					unusedObjects.Add(layerObject);
				}
			}

			if (unusedObjects.Count == 0)
			{
				// Once every entry has been used, the history is cleared and a new round of picks
				// begins.
				_uniqueSpawnedObjects.Clear();

				return NextUniqueItem;
			}

			// Do not spawn object twice in a row
			if (_spawnedObjects.Count > 0 && unusedObjects.Count > 1 && unusedObjects.Contains(_lastSpawnedItem))
			{
				unusedObjects.Remove(_lastSpawnedItem);
			}

			_uniqueItemToSpawn = unusedObjects[UnityEngine.Random.Range(0, unusedObjects.Count)];

			return _uniqueItemToSpawn;
		}
	}
	
	public List<GameObject> spawnedObjects
	{
		get { return _spawnedObjects; }
		set { _spawnedObjects = value; }
	}
	
	public float GetLayerRightEdge
	{
		get
		{
			var rightEdge = 0f;
			// The right edge is the newest item's centre plus half its width. Example: a centre at
			// 13 with an extent of 2 gives 15.
			if (_spawnedObjects.Count > 0)
			{
				var extentX = manualSize ?
					size / 2f : _spawnedObjects[_spawnedObjects.Count - 1].GetComponent<SpriteRenderer>().bounds.extents.x;
				rightEdge = _spawnedObjects[_spawnedObjects.Count - 1].transform.position.x + extentX;
			}
			else
			{
				// An empty layer reports int.MinValue, so any real position is greater than it.
				rightEdge = int.MinValue;
			}
			return rightEdge;
		}
	}

	public Vector2 GetNextItemSize
	{
		get
		{ 
			return manualSize ? new Vector2(size, size) : (Vector2)NextUniqueItem.GetComponent<SpriteRenderer>().bounds.size;
		}
	}

	public void DestroyObject(GameObject layerObject)
	{
		// The object leaves spawnedObjects at once but stays in the scene until ClearDespawned
		// returns it to the pool.
		_despawnedObjects.Add(layerObject);
		_spawnedObjects.Remove(layerObject);
	}

	public void ClearDespawned()
	{
		while (_despawnedObjects.Count > 0)
		{
			GameObject item = _despawnedObjects[0];
			_despawnedObjects.RemoveAt(0);
			this.pool.Despawn(item.transform);
		}
	}

	public void DespawnOldest()
	{
		// Index 0 is the oldest item because spawns append to the end; at least one spawned item
		// is expected.
		GameObject item = _spawnedObjects[0];
		_spawnedObjects.Remove(item);
			this.pool.Despawn(item.transform);
	}
	
	public void Dispose()
	{
		for (int i = 0; i < this.spawnedObjects.Count; i++)
		{
			var item = this.spawnedObjects[i];
			item.transform.parent = this.pool.transform;
			this.pool.Despawn(item.transform);
		}

		// For some reason if holder contains any other object, it will not be destroyed, so move objects to poolManager
		if (holder != null)
		{
			int childCount = holder.transform.childCount;
			for (int i = 0; i < childCount; i++)
			{
				// Reparenting removes the child from holder, so index 0 is always the next one;
				// childCount is read once before the loop.
				Transform item = holder.transform.GetChild(0);
				item.parent = pool.transform;
			}
		}

		this.spawnedObjects.Clear();

		_uniqueItemToSpawn = null;
		
		_uniqueSpawnedObjects.Clear();
		
		GameObject.Destroy(this.holder);
	}
}
