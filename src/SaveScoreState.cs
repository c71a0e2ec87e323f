/*
 * Ends a run's scoring: pauses time, records main-slot power-up uses, sets collectable limits,
 * saves the score locally and to the cloud, and stores the used character. It then makes a
 * DashboardState the state that UpdateState next initializes and returns.
 */
using DataTransfer;
using UnityEngine;

public class SaveScoreState : LevelState , IDataSender {

	LevelState _nextState;

	public SaveScoreState (GameManager gameManager) : base(gameManager) {

	}

	public override void Initialize () {
		_nextState = new DashboardState (_gameManager);
		OnPause (true);
		DataRouter.SubscribeTo (DataType.AchievementUpdated, OnAchievementUpdated);
		ScoreManager.Add (ScoreType.PowerUpUse, _gameManager.powerUpManager.SlotUsesCount(SlotType.Main));
		var coinsCount = _gameManager.spawnManagersCollection.GetItem<GameObject> (CustomItemType.Coin).GetComponent<CoinManager> ().TotalCoins;
		// Limits are set from the level's total coins, and from a fixed 1 for rare collectables,
		// before SaveScoreLocal runs.
		ScoreManager.SetLimit (ScoreType.CommonCollectable, coinsCount);
		ScoreManager.SetLimit (ScoreType.RareCollectable, 1);
		ScoreManager.SaveScoreLocal();

		ScoreManager.SaveScoreCloud ();

		GameRoot.Storage.StoreData<DataStore.TotalUsedCharactersData, string> (GameRoot.Grow.avatarManager.GetGoodId);
		_state = _nextState;
	}
		
		

	void OnAchievementUpdated () {
		_nextState = new TrophyState (_gameManager);
	}

	void OnPause (bool value) {
		StopTime (value);
	}

	public override LevelState UpdateState (GameManager gameManager)
	{
		if (_state != this) {
			// The next state's Initialize runs here during the update, not in this state's
			// Initialize.
			_state.Initialize ();
		}
		return _state;
	}

	public override void SwitchState() {
		base.SwitchState ();
	}

	protected override void Dispose ()
	{
		DataRouter.UnsubscribeFrom (DataType.AchievementUpdated, OnAchievementUpdated);
	}
}
