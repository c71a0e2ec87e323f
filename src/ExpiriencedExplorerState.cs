/*
 * Adds the explorer bonus to the collectable score, then passes straight on to SaveScoreState.
 */
using UnityEngine;

public class ExpiriencedExplorerState : LevelState {
	public ExpiriencedExplorerState (GameManager gameManager) : base(gameManager) {
	}

	public override void Initialize ()
	{
		TryAddBonus ();
		_state = new SaveScoreState (_gameManager);
		_state.Initialize ();
	}

	void TryAddBonus ()
	{
		var coinBonus = (int)ScoreManager.GetCurrentScoreByType (ScoreType.CommonCollectable);
		var collectablesCount = _gameManager.spawnManagersCollection.GetItem<GameObject> (CustomItemType.Coin).GetComponent<CoinManager> ().TotalCoins;
		// The room left is total coins minus collected coins; for example 50 total and 45
		// collected leaves 5, so a configured bonus of 10 is clamped to 5.
		collectablesCount -= coinBonus;
		var expExplorerBonus = Config.EXPERIENCED_EXPLORER_BONUS;
		expExplorerBonus = Mathf.Clamp (expExplorerBonus, 0, collectablesCount);
		ScoreManager.AddBonus (ScoreType.CommonCollectable, ScoreType.ExpiriencedExplorerBonus, expExplorerBonus);
	}

	public override LevelState UpdateState (GameManager gameManager)
	{
		return _state;
	}

	protected override void Dispose ()
	{
	}
}
