/*
 * Runs the card minigame after a level: loads its scene additively, adds a 10-point collectable
 * bonus for each winning result, and on skip unloads the scene and moves to SaveScoreState.
 */
using DataTransfer;
using UnityEngine;
using UnityEngine.SceneManagement;

public class HustlerState : LevelState {

	Scene _minigameScene;

	public HustlerState (GameManager gameManager) : base(gameManager) {
	}

	public override void Initialize() {
		_gameManager.player.Reset ();
		_gameManager.ui.ToggleScreen (ToggleUIObjects.CardMinigameScreen);
		SceneManager.LoadScene (Prefs.MINI_GAME_LEVEL, LoadSceneMode.Additive);
		// The loaded scene is found by build index and kept so that Dispose can unload it by name.
		for (int i = 0, max = SceneManager.sceneCount; i < max ; i++) {

			if (SceneManager.GetSceneAt (i).buildIndex == Prefs.MINI_GAME_LEVEL) {
				_minigameScene = SceneManager.GetSceneAt(i);
			}
		}
		DataRouter.SubscribeTo (DataType.cardMinigameResult, OnGetResult);
		DataRouter.SubscribeTo (DataType.cardMinigameSkip, OnSkip);
	}

	void OnGetResult () {
		// The result subscription stays until skip, so every true result received adds another
		// bonus.
		if (DataRouter.GetData<bool> (DataType.cardMinigameResult)) {
			ScoreManager.AddBonus (ScoreType.CommonCollectable, ScoreType.HustlerBonus, 10f);
		}
	}

	void OnSkip () {
		Dispose ();
		_state = new SaveScoreState (_gameManager);
		_state.Initialize ();
	}

	void OnEnd ()
	{
		OnSkip ();
	}

	public override LevelState UpdateState (GameManager gameManager)
	{
		return _state;
	}

	protected override void Dispose ()
	{
		DataRouter.UnsubscribeFrom (DataType.cardMinigameResult, OnGetResult);
		DataRouter.UnsubscribeFrom (DataType.cardMinigameSkip, OnSkip);
		SceneManager.UnloadScene (_minigameScene.name);
	}
}
