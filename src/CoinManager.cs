/*
 * Spawns coins each frame and pulls the coins near the player toward them once a treasure-hunter
 * effect is active. It also totals the value of the coins collected. TreasureHunterActivate data
 * sets a ratio that scales the pull box. BonusBehaviour.CollectEvent sends each pickup to
 * DespawnObject, which adds the coin's value, adds to the common-collectable score and returns the
 * coin to the pool. Dispose zeroes the total and broadcasts it as ScoreChanged.
 */
using UnityEngine;
using DataTransfer;

public class CoinManager : SpawnManager, IDataObserver, IDataSender
{
    public float tendRangeX = 5f;
    public float tendRangeY = 5f;
    public float tendSpeed;

    int _collectedCoins = 0;
    /// <summary>
    /// Starts at 0, which shrinks the pull box to nothing, so the strict comparisons in TendTo
    /// match no coin until StartTend sets a ratio.
    /// </summary>
    float _tendingRatio;

    public override void InitializeHook()
    {
        DataRouter.SubscribeTo(DataType.TreasureHunterActivate, StartTend);
    }
    protected override void UpdateHook()
    {
        // Example: tendRangeX 5 with ratio 0.5 gives a half-width of 2.5 around the player.
        TendTo(playerTransform, tendSpeed, new Vector2(tendRangeX * _tendingRatio, tendRangeY * _tendingRatio));
        Spawn();
    }

    protected override void SpawnHook(GameObject spawn)
    {
        // Copies the animation phase of the first live coin, so new coins animate in step with the
        // existing ones.
        if(_spawnedObjects.Count > 0)        
            spawn.GetComponent<Animator>().ForceStateNormalizedTime(_spawnedObjects[0].GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).normalizedTime);
        spawn.GetComponent<BonusBehaviour>().Restore();
        spawn.GetComponent<BonusBehaviour>().CollectEvent += DespawnObject;
    }

    public void StartTend()
    {
        _tendingRatio = DataRouter.GetData<float>(DataType.TreasureHunterActivate);
    }

    void TendTo(Transform target, float speed, Vector2 range)
    {        
        if (_spawnedObjects.Count > 0)
        {
            GameObject current = null;
            foreach (GameObject spawned in _spawnedObjects)
            {
                current = spawned;
                // Only coins strictly inside the box centred on the player move. Each frame they
                // cover deltaTime*speed of the remaining gap, and because the result is a Vector2
                // their z becomes 0.
                if (current.transform.position.x < playerTransform.position.x + range.x)
                    if (current.transform.position.x > playerTransform.position.x - range.x)
                        if (current.transform.position.y < playerTransform.position.y + range.y)
                            if (current.transform.position.y > playerTransform.position.y - range.y)
                                current.transform.position = Vector2.Lerp(current.transform.position, target.position, Time.deltaTime * speed);
            }
        }
    }
		
	void DespawnObject(BonusBehaviour objectSender)
	{
		GameObject current = null;
		
		for(int i = 0; i < _spawnedObjects.Count; i++)
		{
			current = _spawnedObjects[i];
			
			if( current == objectSender.gameObject)
			{
                // The coin's value feeds _collectedCoins, while the score manager gets a flat 1
                // per pickup.
                _collectedCoins += objectSender.GetComponent<CoinBehaviour>().value;
                _spawnedObjects.RemoveAt(i);
                ScoreManager.Add(ScoreType.CommonCollectable,1);
                PathologicalGames.PoolManager.Pools[poolName].Despawn(current.transform);
			}
		}
	}

    public override void Dispose()
    {
        base.Dispose();
        _collectedCoins = 0;
        DataRouter.SendData<int>(DataType.ScoreChanged, _collectedCoins);
        DataRouter.UnsubscribeFrom(DataType.TreasureHunterActivate, StartTend);
    }

    public int CollectedCoins()
    {
        return _collectedCoins;
    }

    /// <summary>
    /// Counts spawn points, one coin per point, no matter how many have been collected.
    /// </summary>
    public int TotalCoins
    {
        get { return spawnPoints.Length; }
    }

    public void ResetScore()
    {
        _collectedCoins = 0;
    }
}
