/*
 * Shows the end-of-level dashboard, announces LevelComplete and plays the clear theme, then waits
 * for restart, quit, next-level or interaction events. Each exit handler first saves progress
 * through SaveScore, then drops its subscriptions, then hands control to the game manager. No
 * handler replaces _state, so UpdateState keeps returning this state until the game manager
 * restarts or quits.
 */
using DataTransfer;
using Soomla.Levelup;
using System.Collections.Generic;
using UnityEngine;

public class DashboardState : LevelState {
	public DashboardState (GameManager gameManager) : base(gameManager) {
	}

	public override void Initialize ()
	{
		// Every handler subscribed here calls Dispose before leaving, so a second event after
		// restart, quit or next level cannot run it again.
		DataRouter.SubscribeTo (DataType.DashboardRestart, OnRestart);
		DataRouter.SubscribeTo (DataType.DashboardExit, OnQuit);
		DataRouter.SubscribeTo (DataType.GoToNextLevel, OnNextLevel);
		DataRouter.SubscribeTo (DataType.PlayerInterract, OnInterract);
		DataRouter.SendData<bool> (DataType.LevelComplete, true);
		GameRoot.Music.Play(PlaylistType.LevelClearTheme, false);
		_gameManager.ui.ShowDashBoard ();
		_state = this;
	}

	void OnInterract()
	{
		OnNextLevel ();
	}



	void OnNextLevel()
	{
		SaveScore ();
		Dispose ();
		Soomla.Levelup.Level level = GameRoot.Level.GetNextLevel();
		// GetNextLevel returning the current level means no further level follows, so the else
		// branch reports world completion and quits instead of restarting.
		if (level != GameRoot.Level.GetCurrentLevel ()) {
			AnalyticsManager.SendEvent (DataType.GoToNextLevel.ToString(), 
				new Dictionary<string, object> () {
					{ DataType.GoToNextLevel.ToString(), true},
				},
				true);
			GameRoot.Level.SelectLevel(level.ID);
			_gameManager.Restart ();
		} else {
			AnalyticsManager.SendEvent (
				DataType.WorldComplete.ToString(),
				new Dictionary<string, object> () 
				{
					{Prefs.WORLD_ID, GameRoot.Level.GetCurrentWorldInfo().name}
				}
			);
			_gameManager.Quit ();
		}
	}

	void OnQuit()
	{
		SaveScore ();
		Dispose ();
		_gameManager.Quit ();
	}



	void OnRestart()
	{
		SaveScore ();
		Dispose ();
		_gameManager.Restart ();
	}

	void SaveScore()
	{
		// Grow data runs first because it ends the level and checks world completion, and SaveAll
		// comes last so storage holds those results.
		ProcessGrowData ();
		SendAnalytics ();
		GameRoot.Storage.SaveAll ();
	}

	void ProcessGrowData()
	{
		// power up use and spend
		string id = GameRoot.Grow.Instance.GetTemporaryEquippedGoodID();
		// The temporarily equipped power-up is spent and its ID cleared, so it is not carried into
		// the next run.
		_gameManager.powerUpManager.TrySpendGood (id);
		GameRoot.Grow.Instance.ResetTemporaryEquipGoodID ();
		//level / world use and spend
		GameRoot.Level.GetCurrentLevel().End (true);
		GameRoot.Level.CheckWorldCompletionById (GameRoot.Level.GetCurrentWorldInfo().GetId());
	}
	
	void SendAnalytics ()
	{
		AnalyticsManager.SendEvent (DataType.LevelComplete.ToString(),
			new Dictionary<string, object> () {
				{ DataType.LevelComplete.ToString(), true},
			},
			true);
		AnalyticsManager.SendEvent (DataType.LevelComplete.ToString(), 
			new Dictionary<string, object> () 
			{
				{Prefs.LEVEL_ID, GameRoot.Level.GetCurrentLevel().Name},
				{Prefs.DOG_ID, GameRoot.Equipable.GetGoodInfo.name},
				{ Prefs.SCORE_COINS_PREFIX, ScoreManager.GetCurrentScoreByType(ScoreType.CommonCollectable)}
			}
		);
	}

	public override LevelState UpdateState (GameManager gameManager)
	{
		return _state;
	}

	public override void SwitchState ()
	{
		base.SwitchState ();
	}

	protected override void Dispose ()
	{
		DataRouter.UnsubscribeFrom (DataType.DashboardRestart, OnRestart);
		DataRouter.UnsubscribeFrom (DataType.DashboardExit, OnQuit);
		DataRouter.UnsubscribeFrom (DataType.GoToNextLevel, OnNextLevel);
		DataRouter.UnsubscribeFrom (DataType.PlayerInterract, OnInterract);
	}
}
