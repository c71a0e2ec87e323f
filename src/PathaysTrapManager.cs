/*
 * Spawns moving pathway traps and keeps all of them at a shared speed. Each frame it spawns, then
 * eases every spawned trap toward pathwaysSpeed. UnbreeakableFocusActivate data blends that speed
 * between the inspector default and timeShiftSpeed. A despawned trap snaps back to the default
 * speed, and Dispose restores the default and unsubscribes.
 */
using UnityEngine;
using System.Collections.Generic;
using DataTransfer;

public class PathaysTrapManager : SpawnManager {

    public float timeShiftPeriod;
	public float pathwaysSpeed = 3f;
	public float timeShiftSpeed = 1f;

    /// <summary>
    /// Holds the inspector value of pathwaysSpeed, captured at initialization, so a time shift can
    /// be blended back to it.
    /// </summary>
    float _defaultSpeed = 3f;

    public override void InitializeHook()
    {
        _defaultSpeed = pathwaysSpeed;
        DataRouter.SubscribeTo(DataType.UnbreeakableFocusActivate, TimeShift);
    }
	protected override void UpdateHook()
	{
		Spawn();
        SetSpeed(pathwaysSpeed);
	}

	protected override GameObject GetSpawnPrefab(Transform spawnPoint, List<PrefabItemInfo> inputSpawnItems){
		if (spawnPoint.GetComponent<PathwaysSpawnPoint> ()) {
			PrefabItemInfo item = null;
			for (int j = 0; j < inputSpawnItems.Count; j++) {
				if (inputSpawnItems [j].type == spawnPoint.GetComponent<PathwaysSpawnPoint>().subtype) {
					item = inputSpawnItems [j];
					break;
				}
			}			
			return item.item;
		}
		return defaultSpawnPrefab;
	}

	protected override void SpawnHook(GameObject spawn, GameObject spawnPoint)
	{
		PathwaysTrapBehaviour trapBehaviour = null;
		
		trapBehaviour = spawn.GetComponent<PathwaysTrapBehaviour>();
		trapBehaviour.Init();

        // A trap that joins while others are out snaps straight to the current speed instead of
        // easing toward it.
        if (_spawnedObjects.Count > 0)
        {
            trapBehaviour.ImmediateChangeSpeed(pathwaysSpeed);
        }
	}

	protected override void DespawnHook(GameObject spawnedObject)
	{
        PathwaysTrapBehaviour trapBehaviour = spawnedObject.GetComponent<PathwaysTrapBehaviour>();
		// The trap is left at the default speed when it goes back to the pool.
		trapBehaviour.ImmediateChangeSpeed(_defaultSpeed);
	}

    public void TimeShift()
    {
        float focusTime = DataRouter.GetData<float>(DataType.UnbreeakableFocusActivate);
            // Linear blend: default 3, timeShiftSpeed 1 and focus 0.5 give 3 + (1-3)*0.5 = 2;
            // focus 0 keeps 3 and focus 1 gives 1.
            pathwaysSpeed = _defaultSpeed + (timeShiftSpeed - _defaultSpeed) * focusTime;
        SetSpeed(pathwaysSpeed);
    }

    void SetSpeed(float speed)
    {
        if (_spawnedObjects == null) return;

        GameObject currentObject = null;
        PathwaysTrapBehaviour trapBehaviour = null;
        for (int j = 0; j < _spawnedObjects.Count; j++)
        {
            currentObject = null;
            trapBehaviour = null;

            currentObject = _spawnedObjects[j];
            trapBehaviour = currentObject.GetComponent<PathwaysTrapBehaviour>();
            trapBehaviour.SmoothChangeSpeed(speed);
        }
    }

    public override void Dispose()
    {
        pathwaysSpeed = _defaultSpeed;
        base.Dispose();
        DataRouter.UnsubscribeFrom(DataType.UnbreeakableFocusActivate, TimeShift);
    }
}
