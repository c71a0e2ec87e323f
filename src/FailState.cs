/*
 * Handles player death: spawners stop recording, and a revive or a plain game-over screen appears
 * depending on whether a checkpoint was reached. On revive or interaction, a checkpoint run is
 * rewound to the recorded spawns and saved score and resumed as a tutorial or campaign run;
 * otherwise the level restarts.
 */
using DataTransfer;
using System.Collections.Generic;
using UnityEngine;

public class FailState : LevelState {
	public FailState (GameManager gameManager) : base(gameManager) {
	}

	public override void Initialize ()
	{
		for (int i = 0; i < _gameManager.spawnManagersCollection.Count();i++) {
			var info = _gameManager.spawnManagersCollection.collection[i];
			var spawner = _gameManager.spawnManagersCollection.GetItem<GameObject>(info.type).GetComponent<SpawnManager>();
			// Only active spawners are touched, here and in ResetSpawnManagers, matching those
			// that started recording at the checkpoint.
			if (spawner.gameObject.activeSelf)
				spawner.StopRecording();
		}
		// The same flag is checked again in LevelContinue, so the screen shown here matches the
		// branch taken later.
		if (_gameManager.checkPointReached) {
			_gameManager.ui.ToggleScreen (ToggleUIObjects.GameOverRevive);
		} else {
			_gameManager.ui.ToggleScreen (ToggleUIObjects.GameOver);
		}
		DataRouter.SubscribeTo (DataType.PlayerRevived, LevelContinue);
		DataRouter.SubscribeTo (DataType.PlayerInterract, OnInterract);
	}

	public override LevelState UpdateState (GameManager gameManager)
	{
		return _state;
	}

	void OnInterract()
	{
		LevelContinue ();
	}

	void LevelContinue()
	{
		// Dispose comes first so that a second PlayerRevived or interaction event cannot run this
		// again.
		Dispose ();
		if (_gameManager.checkPointReached) {
			_gameManager.player.Reset ();
			_gameManager.player.gameObject.transform.position = _gameManager.defaultSpawnPosition;
			_gameManager.gameCamera.Calibrate ();
			_gameManager.backgroundManager.Dispose ();
			_gameManager.backgroundManager.Init ();
			_gameManager.powerUpManager.Dispose ();
			ResetSpawnManagers ();
			// The score saved at the last checkpoint is restored first, then one Revive point is
			// added on top.
			ScoreManager.RestoreScoreLocal();
			ScoreManager.Add(ScoreType.Revive, 1);
			TimeManager.ResetAllTimers ();
			SendAnalyticsEvent (DataType.PlayerRevived.ToString ());
			// A non-null tutorial level resumes as a tutorial run; otherwise a campaign run starts
			// with startRun false.
			if (_gameManager.tutorialManager.GetLevel () != null) {
				_gameManager.ui.ToggleScreen (ToggleUIObjects.Game);
				_state = new TutorialRunState (_gameManager, _gameManager.player);
				_state.Initialize ();
			}
			else {
				_state = new CampaignRunState (_gameManager, false);
				_state.Initialize ();
			}

		} else {
			SendAnalyticsEvent (DataType.LevelRestart.ToString ());
			_gameManager.Restart ();
		}
	}


	void ResetSpawnManagers()
	{
		for (int i = 0; i < _gameManager.spawnManagersCollection.Count();i++) {
			var info = _gameManager.spawnManagersCollection.collection[i];
			var spawner = _gameManager.spawnManagersCollection.GetItem<GameObject>(info.type).GetComponent<SpawnManager>();
			if (spawner.gameObject.activeSelf)
				spawner.ResetToLastRecord ();
		}
	}

	void SendAnalyticsEvent (string eventName)
	{
		AnalyticsManager.SendEvent (eventName, 
			new Dictionary<string, object> () {
				{ Prefs.LEVEL_ID, GameRoot.Level.GetCurrentLevel().Name},
				{ Prefs.DOG_ID, GameRoot.Equipable.GetGoodInfo.name}
		});
	}

	protected override void Dispose ()
	{
		DataRouter.UnsubscribeFrom (DataType.PlayerRevived, LevelContinue);
		DataRouter.UnsubscribeFrom (DataType.PlayerInterract, OnInterract);
	}
}
