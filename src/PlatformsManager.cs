/*
 * Spawns platforms once per spawn point as each point comes into view, and starts collapsing the
 * platforms the player has left behind. Spawn replaces the base loop: it disables each point's
 * collider, picks the prefab by platform type, tests visibility and records used points so none
 * spawns twice. SpawnHook prepares collapsing, starting and trigger platforms. Each frame
 * CheckIfBehindPlayer marks platforms far enough left of the player and starts their countdown
 * once per spawn. DespawnHook clears that mark.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using SpawnStrategy;

public class PlatformsManager : SpawnManager {

    [Header("Collapse")]
    public float collapseDelay = 0.2f;
    public int collapseOffset = 2;

    /// <summary>
    /// Platforms already handled by CheckIfBehindPlayer; membership keeps a countdown from
    /// restarting every frame.
    /// </summary>
    List<GameObject> _platformsToCollapse;

    public override void InitializeHook()
    {
        _platformsToCollapse = new List<GameObject>();
    }

    protected override void UpdateHook()
    {
        // Runs before Spawn, so platforms spawned this frame are first checked on the next frame.
        CheckIfBehindPlayer();

		Spawn();
	}
    public override void Spawn()
    {
        GameObject current = null;
        for (int i = 0; i < spawnPoints.Length; i++)
        {
            current = null;

            Transform spawnPoint = spawnPoints[i];            

            if (spawnPoint.GetComponent<Collider2D>())
            {
                // Done for every point on every pass, whether or not the point is in view.
                spawnPoint.GetComponent<Collider2D>().enabled = false;
            }

			PrefabItemInfo item = null;

			for (int j = 0; j < spawnItems.Count; j++) {
				// The first entry whose type equals the point's platformType wins.
				if (spawnItems [j].type == spawnPoint.GetComponent<PlatformSpawnPoint> ().platformType) {
					item = spawnItems [j];
					break;
				}
			}
               
            // Two corners are tested: the point itself, and the point shifted left by spawnOffsetX
            // and down by spawnOffsetY. Example: with spawnOffsetX 2, a point just past the right
            // edge still spawns when its shifted corner is on screen.
            Vector3 pointMinPos = new Vector3(spawnPoint.position.x - spawnOffsetX, spawnPoint.position.y - spawnOffsetY, spawnPoint.position.z);
            Vector3 viewPortMinPos = gameCamera.WorldToViewportPoint(pointMinPos);

            Vector3 pointMaxPos = new Vector3(spawnPoint.position.x, spawnPoint.position.y, spawnPoint.position.z);
            Vector3 viewPortMaxPos = gameCamera.WorldToViewportPoint(pointMaxPos);

            // gameCamera.rect is in viewport units, so Contains tests x and y against the camera's
            // normalized rectangle and ignores z; the point is skipped only when both corners fall
            // outside.
            if (!gameCamera.rect.Contains(viewPortMinPos)) {
                if (!gameCamera.rect.Contains(viewPortMaxPos)) {
                   continue;
                }
            }

            // A point spawns only while it is not yet in _usedSpawnPoints; SpawnHook runs before
            // the object and the point are recorded.
            if(!_usedSpawnPoints.Contains(spawnPoint))
            {
                current = PathologicalGames.PoolManager.Pools[poolName].Spawn(item.item.transform, spawnPoint.position, Quaternion.identity).gameObject;
                SpawnHook(current, spawnPoint.gameObject);
                _spawnedObjects.Add(current);
                _usedSpawnPoints.Add(spawnPoint);
            }
        }
    }

    protected override void SpawnHook(GameObject spawn, GameObject spawnPoint)
    {
        CollapsingBehavior collapsingPlatform = spawn.GetComponent<CollapsingBehavior>();
        StartingPlatformBehaviour startingPlatform = spawn.GetComponent<StartingPlatformBehaviour>();

        if (collapsingPlatform != null)
        {
            // Turtle platforms also take the player as their target and use the point's assistTime
            // as their destruct delay.
            if (collapsingPlatform is TurtleCollapsingBehaviour)
            {
                (collapsingPlatform as TurtleCollapsingBehaviour).SetTarget = playerTransform;
                collapsingPlatform.destructDelay = spawnPoint.GetComponent<PlatformSpawnPoint>().assistTime;
            }
            collapsingPlatform.Restore();
        }

        if(startingPlatform != null)
            startingPlatform.Init();

        StaticTrigger crushable = spawn.GetComponent<StaticTrigger>();
        TriggerPlatformSpawnPoint point = spawnPoint.GetComponent<TriggerPlatformSpawnPoint>();
        if (point != null && crushable != null)
        {
            crushable.id = point.id;
        }
    }

    protected override void DespawnHook(GameObject spawnedObject)
    {
        StartingPlatformBehaviour startingPlatform = spawnedObject.GetComponent<StartingPlatformBehaviour>();

        if (startingPlatform != null)
            startingPlatform.Init();

        _platformsToCollapse.Remove(spawnedObject);
    }

    void CheckIfBehindPlayer()
    {
        GameObject currentObject = null;
        for (int i = 0; i < _spawnedObjects.Count; i++)
        {
            currentObject = null;

            currentObject = _spawnedObjects[i];

            CollapsingBehavior collapsingBehaviour = currentObject.GetComponent<CollapsingBehavior>();
  
            // Without a player transform, the current platform takes its place, so this platform
            // and the later ones are measured against that platform.
            if (playerTransform == null)
            {
                playerTransform = currentObject.transform;
                Debug.Log(this + " > CheckIfBehindTrigger > cat't find collapseTriggerTarget!");
            }

            // Example: with player x 10 and collapseOffset 2, a platform at 7.5 is behind (7.5 <
            // 8) and one at 8.5 is not. Platforms without CollapsingBehavior are still marked, so
            // they are skipped later.
            if (currentObject.transform.position.x < playerTransform.position.x - collapseOffset && !_platformsToCollapse.Contains(currentObject))
            {
                if (collapsingBehaviour != null)
                {
                    collapsingBehaviour.StartCollapseCountdown();
                }

                _platformsToCollapse.Add(currentObject);
            }
        }
    }
}
