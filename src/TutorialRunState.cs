/*
 * Drives a tutorial level run: the constructor starts the tutorial level, selects trait powers and
 * subscribes to level events, and the first interaction starts the player running. A
 * TutorialObjective event pauses time and additively loads the tutorial card scene. Each objective
 * then waits one second before accepting a tap or a power activation, and when none remain the
 * scene is unloaded and time resumes. Checkpoints save score and start spawn recording; death
 * leads to FailState, and reaching the end leads to the chosen complete state.
 */
using DataTransfer;
using Soomla.Levelup;
using UnityEngine;
using UnityEngine.SceneManagement;

public class TutorialRunState : RunningState, IDataObserver {

	Player _player;
	Tutorialmanager _tutorialManager;
	GameObject _tutorialLayer;
	protected LevelState _completeState;
	Scene _tutorialScene;


	TutorialCardBehaviour _card;

	public TutorialRunState (GameManager gameManager, Player player) : base(gameManager) {
		_player =  player;
		_tutorialManager = gameManager.tutorialManager;
		_tutorialManager.StartLevel (GameRoot.Level.GetCurrentWorldInfo ().index,
			GameRoot.Level.GetCurrentWorldInfo ().GetCurrentLevelInfo ().index);
		// SaveScoreState is the default completion path; a minigame or explorer event replaces it
		// before the level end is reached.
		_completeState = new SaveScoreState (_gameManager);

		_cameraBehaviour.SetTarget = _player.transform;

		GameRoot.Hint.Show ();

		_gameManager.powerUpManager.TutorialInit ();
		_gameManager.powerUpManager.SelectPower (_player.trait, SlotType.Trait);
		_gameManager.powerUpManager.SelectPower (_player.secondaryTrait, SlotType.TraitSecondary);
		_player.DeathEvent += OnPlayerDead;

		DataRouter.SubscribeTo (DataType.CardMinigameActivate, SetCompleteStateHustler);
		DataRouter.SubscribeTo (DataType.ExperiencedExplorer, SetCompleteStateExpiriencedExplorer);

		// OnFirstInterract unsubscribes itself, so only the first interaction starts the run.
		DataRouter.SubscribeTo (DataType.PlayerInterract, OnFirstInterract);
		DataRouter.SubscribeTo (DataType.TutorialObjective, ShowTutorial);
		DataRouter.SubscribeTo (DataType.ReachLevelEnd, OnComplete);
		DataRouter.SubscribeTo (DataType.SavePosition, SaveProgress);
		DataRouter.SendData<bool> (DataType.LevelStart, true);
	}


	void SetCompleteStateHustler() {
		_completeState = new HustlerState (_gameManager);

	}
	void SetCompleteStateExpiriencedExplorer() {
		_completeState = new ExpiriencedExplorerState (_gameManager);
	}
	void OnFirstInterract ()      {
		DataRouter.UnsubscribeFrom(DataType.PlayerInterract, OnFirstInterract);

		_player.StartRun ();
		GameRoot.Hint.Hide ();
	}
	void ShowTutorial (){
		// Time stays stopped until HideTutorial, which is reached once ProcessTutorial leaves no
		// current objective.
		StopTime (true);
		string id = DataRouter.GetData<string> (DataType.TutorialObjective);

		_tutorialManager.StartTutorial (id);

		LoadTutorialScene ();

	}
	void OnCardWasShown() {
		_tutorialManager.ProcessTutorial ();
		// A null objective right after processing means there is nothing to show, so the scene is
		// hidden at once.
		if (_tutorialManager.GetCurrentObjective () == null) {
			HideTutorial ();
			return;
		}
		// The card is looked up only once TutorialReady has fired, and it is kept until
		// HideTutorial clears it.
		_card = Object.FindObjectOfType<TutorialCardBehaviour> ();
		_card.Init ();
		_card.ShowActivity (_tutorialManager.GetCurrentObjective ().activity);
		_card.SetDescription = _tutorialManager.GetCurrentObjective ().description;
		// A preselected-power objective shows the game screen with pause disabled and puts its
		// power free in the main slot, to be finished by activating it; other objectives show the
		// tutorial screen and wait for a continue tap.
		if (_tutorialManager.GetCurrentObjective ().preSelectedPower) {
			_gameManager.ui.ToggleScreen (ToggleUIObjects.Game);
			_gameManager.ui.gameScreen.SwitchPauseButton (false);
			_gameManager.powerUpManager.SelectFreePower (_tutorialManager.GetCurrentObjective ().powerType, SlotType.Main);
			_card.SetContinue =	"Tap the power up";
		}
		else
		{
			_gameManager.ui.ToggleScreen (ToggleUIObjects.Tutorial);
			_card.SetContinue = "Tap to continue";
		}
		// The continue prompt appears, and input is listened for, only when this one-second Player
		// timer calls StartListenPlayer.
		TimeManager.SetTimer (TimeChannelType.Player, 1f,StartListenPlayer,false,true);
	}
	void StartListenPlayer()
	{
		TimeManager.ResetTimer(TimeChannelType.Player, StartListenPlayer);
		_card.ToggleContinue (true);
		// The objective type picks the finishing event: PowerActivated for a preselected power,
		// TutorialContinue otherwise.
		if (_tutorialManager.GetCurrentObjective ().preSelectedPower) {
			DataRouter.SubscribeTo (DataType.PowerActivated, CheckObjectivesEnd);
		} else {
			DataRouter.SubscribeTo (DataType.TutorialContinue, CheckObjectivesEnd);
		}
	}
	void StopListenPlayer(){
		_card.ToggleContinue (false);
		if (_tutorialManager.GetCurrentObjective ().preSelectedPower) {
			DataRouter.UnsubscribeFrom (DataType.PowerActivated, CheckObjectivesEnd);
		} else {
			DataRouter.UnsubscribeFrom (DataType.TutorialContinue, CheckObjectivesEnd);
		}

	}
	void CheckObjectivesEnd()
	{
		// StopListenPlayer runs before ProcessTutorial advances, so it reads the same objective
		// and unsubscribes the matching event.
		StopListenPlayer ();
		_tutorialManager.ProcessTutorial ();
		if (_tutorialManager.GetCurrentObjective () != null) {
			_card.SetDescription = _tutorialManager.GetCurrentObjective ().description;
			_card.ShowActivity (_tutorialManager.GetCurrentObjective ().activity);
			if (_tutorialManager.GetCurrentObjective ().preSelectedPower) {
				_gameManager.ui.ToggleScreen (ToggleUIObjects.Game);
				_gameManager.ui.gameScreen.SwitchPauseButton (false);
				_gameManager.powerUpManager.SelectFreePower (_tutorialManager.GetCurrentObjective ().powerType, SlotType.Main);
				_card.SetContinue =	"Tap the power up";
			}
			else
			{
				_gameManager.ui.ToggleScreen (ToggleUIObjects.Tutorial);
				_card.SetContinue = "Tap to continue";
			}
			TimeManager.SetTimer (TimeChannelType.Player, 1f, StartListenPlayer, false, true);
		}
		else HideTutorial ();
	}
	void HideTutorial()
	{
		StopTime (false);
		// Both events are dropped because either may be active, depending on the last objective.
		DataRouter.UnsubscribeFrom (DataType.PowerActivated, CheckObjectivesEnd);
		DataRouter.UnsubscribeFrom (DataType.TutorialContinue, CheckObjectivesEnd);

		SceneManager.UnloadScene (_tutorialScene.name);
		_gameManager.ui.ToggleScreen (ToggleUIObjects.Game);
		_gameManager.ui.gameScreen.SwitchPauseButton (true);
		_card = null;
	}

	void LoadTutorialScene()
	{
		// Subscribing before LoadScene puts the handler in place for when the new scene sends
		// TutorialReady.
		DataRouter.SubscribeTo(DataType.TutorialReady, OnCardWasShown);
		SceneManager.LoadScene (Prefs.TUTORIAL_SCENE, LoadSceneMode.Additive);
		for (int i = 0,max = SceneManager.sceneCount; i < max ; i++) {
			if (SceneManager.GetSceneAt (i).buildIndex == Prefs.TUTORIAL_SCENE) {
				_tutorialScene = SceneManager.GetSceneAt (i);
			}
		}
	}

	void OnTutorialContinue()
	{
		StopTime (false);
		_gameManager.ui.ToggleScreen (ToggleUIObjects.Game);
	}

	void InitBackGround()
	{
		_gameManager.backgroundManager.gameObject.SetActive(true);
		_gameManager.backgroundManager.Init();
	}

	void OnPlayerDead()
	{
		// Dispose removes the death handler and all subscriptions before FailState takes over.
		Dispose();
		_state = new FailState(_gameManager);
		_state.Initialize();
	}

	void OnComplete()
	{
		Dispose();
		// Whichever complete state was set last takes over: the default, or the one set by a
		// minigame or explorer event.
		_state = 	_completeState;
		_state.Initialize();
	}

	void SaveProgress() {
		GameRoot.Music.Play(PlaylistType.CheckpointReached, false);
		// This position is where FailState respawns the player on revive, and the local score
		// saved next is what FailState restores.
		_gameManager.defaultSpawnPosition = DataRouter.GetData<Vector3>(DataType.SavePosition);
		ScoreManager.SaveScoreLocal();
		for (int i = 0; i < _gameManager.spawnManagersCollection.Count();i++) {
			var info = _gameManager.spawnManagersCollection.collection[i];
			// Spawn types without an object are skipped; active spawners start recording, which
			// FailState later rewinds to.
			if(_gameManager.spawnManagersCollection.GetItem<GameObject>(info.type) == null) continue;
			var spawner = _gameManager.spawnManagersCollection.GetItem<GameObject>(info.type).GetComponent<SpawnManager>();
			if (spawner.gameObject.activeSelf)
				spawner.StartRecording();
		}
	}

	public override void Initialize ()
	{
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
		base.Dispose ();
		_player.DeathEvent -= OnPlayerDead;
		DataRouter.UnsubscribeFrom(DataType.TutorialReady, OnCardWasShown);
		DataRouter.UnsubscribeFrom (DataType.PlayerInterract, OnFirstInterract);
		DataRouter.UnsubscribeFrom (DataType.TutorialContinue, OnTutorialContinue);
		DataRouter.UnsubscribeFrom (DataType.TutorialObjective, ShowTutorial);
		DataRouter.UnsubscribeFrom (DataType.ReachLevelEnd, OnComplete);
		DataRouter.UnsubscribeFrom (DataType.SavePosition, SaveProgress);
		DataRouter.UnsubscribeFrom (DataType.PowerActivated, CheckObjectivesEnd);
		DataRouter.UnsubscribeFrom (DataType.PlayerInterract, CheckObjectivesEnd);
		DataRouter.UnsubscribeFrom (DataType.TutorialContinue, CheckObjectivesEnd);
		DataRouter.UnsubscribeFrom (DataType.CardMinigameActivate, SetCompleteStateHustler);
		DataRouter.UnsubscribeFrom(DataType.ExperiencedExplorer, SetCompleteStateExpiriencedExplorer);
	}
}
