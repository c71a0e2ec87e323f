// Stand-in for PoolManager: pools registered by name; Spawn reuses a despawned instance or instantiates one, Despawn deactivates it.
using System.Collections.Generic;
using UnityEngine;

namespace PathologicalGames
{
	public static class PoolManager
	{
		public static readonly Dictionary<string, SpawnPool> Pools = new Dictionary<string, SpawnPool>();
	}

	public class SpawnPool : MonoBehaviour
	{
		public string poolName = "";
		readonly Dictionary<Transform, List<Transform>> _despawned = new Dictionary<Transform, List<Transform>>();
		readonly Dictionary<Transform, Transform> _prefabOf = new Dictionary<Transform, Transform>();
		readonly HashSet<Transform> _spawned = new HashSet<Transform>();

		void Awake()
		{
			if (string.IsNullOrEmpty(poolName))
				poolName = gameObject.name;
			PoolManager.Pools[poolName] = this;
		}

		void OnDestroy()
		{
			SpawnPool registered;
			if (PoolManager.Pools.TryGetValue(poolName, out registered) && registered == this)
				PoolManager.Pools.Remove(poolName);
		}

		public Transform Spawn(Transform prefab)
		{
			return Spawn(prefab, prefab.position, prefab.rotation, transform);
		}

		public Transform Spawn(Transform prefab, Transform parent)
		{
			return Spawn(prefab, prefab.position, prefab.rotation, parent);
		}

		public Transform Spawn(Transform prefab, Vector3 pos, Quaternion rot)
		{
			return Spawn(prefab, pos, rot, transform);
		}

		public Transform Spawn(Transform prefab, Vector3 pos, Quaternion rot, Transform parent)
		{
			List<Transform> free;
			if (!_despawned.TryGetValue(prefab, out free))
				_despawned[prefab] = free = new List<Transform>();
			free.RemoveAll(t => t == null);
			Transform instance;
			if (free.Count > 0)
			{
				instance = free[free.Count - 1];
				free.RemoveAt(free.Count - 1);
			}
			else
			{
				// The clone keeps Unity's "(Clone)" name here, unlike PoolManager, which numbers
				// the instances it creates.
				instance = Object.Instantiate(prefab.gameObject, pos, rot).transform;
				_prefabOf[instance] = prefab;
			}
			instance.parent = parent;
			instance.position = pos;
			instance.rotation = rot;
			_spawned.Add(instance);
			// This stub only activates the instance; PoolManager also sends it OnSpawned, and on
			// Despawn OnDespawned, and neither happens here.
			instance.gameObject.SetActive(true);
			return instance;
		}

		public void Despawn(Transform instance)
		{
			if (!_spawned.Remove(instance))
			{
				Debug.LogWarning(poolName + ": " + instance.name + " is not a spawned instance of this pool");
				return;
			}
			instance.gameObject.SetActive(false);
			instance.parent = transform;
			_despawned[_prefabOf[instance]].Add(instance);
		}
	}
}
