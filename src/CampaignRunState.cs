/*
 * Runs a campaign level. Initialize points the camera at the player, shows the game UI, starts the
 * run, subscribes to level events and posts LevelStart. Reaching the level end, or the player
 * dying, disposes this state and initializes a successor. The owner reads that successor through
 * UpdateState. The card minigame and explorer events only change which state follows completion.
 * Checkpoints store a respawn position and set active spawn managers recording.
 */
using UnityEngine;
using DataTransfer;

public class CampaignRunState : RunningState, IDataObserver
{
    protected Player _player;
    protected LevelState _completeState;
    private bool _powerUpSelected;

    public CampaignRunState(GameManager gameManager, bool startRun = false) : base(gameManager)
    {
        _player = gameManager.player;
        // Both branches of Initialize start the run; only the false branch also hides the hint.
        _powerUpSelected = startRun;
    }

    public override void Initialize()
    {
        // Default state after reaching the level end; SetCompleteStateHustler or
        // SetCompleteStateExpiriencedExplorer can replace it before then.
        _completeState = new SaveScoreState(_gameManager);
        _cameraBehaviour.SetTarget = _player.transform;

        _gameManager.ui.ToggleScreen(ToggleUIObjects.Game);

        _player.DeathEvent += OnPlayerDead;
        
        if (_powerUpSelected)
        {
            _player.StartRun();
        }
        else
        {
            _player.StartRun();
            GameRoot.Hint.Hide();
        }

        // Dispose removes every subscription made here, including PlayerInterract in case no
        // interaction happened.
        DataRouter.SubscribeTo(DataType.PlayerInterract, OnFirstInterract);
        DataRouter.SubscribeTo(DataType.ReachLevelEnd, OnComplete);
        DataRouter.SubscribeTo(DataType.SavePosition, SaveProgress);
        DataRouter.SubscribeTo(DataType.CardMinigameActivate, SetCompleteStateHustler);
        DataRouter.SubscribeTo(DataType.ExperiencedExplorer, SetCompleteStateExpiriencedExplorer);
        DataRouter.SendData<bool>(DataType.LevelStart, true);
    }

    void OnFirstInterract()
    {
        // Unsubscribes first, so only the first interaction restarts the run and hides the hint.
        DataRouter.UnsubscribeFrom(DataType.PlayerInterract, OnFirstInterract);
        _player.StartRun();
        GameRoot.Hint.Hide();
    }

    public override void SwitchState()
    {
        base.SwitchState();
    }

    private void SetCompleteStateHustler()
    {
        _completeState = new HustlerState(_gameManager);
    }
    private void SetCompleteStateExpiriencedExplorer()
    {
        _completeState = new ExpiriencedExplorerState(_gameManager);
    }

    private void SaveProgress()
    {
        GameRoot.Music.Play(PlaylistType.CheckpointReached, false);
        // The position posted on SavePosition becomes the default spawn position.
        _gameManager.defaultSpawnPosition = DataRouter.GetData<Vector3>(DataType.SavePosition);
        ScoreManager.SaveScoreLocal();
        
        for (int i = 0; i < _gameManager.spawnManagersCollection.Count(); i++)
        {
            PrefabItemInfo item = _gameManager.spawnManagersCollection.collection[i];
            
            // Entries with no GameObject are skipped; only active spawn managers start recording.
            if (_gameManager.spawnManagersCollection.GetItem<GameObject>(item.type) == null)
            {
                continue;
            }

            SpawnManager spawnManager = _gameManager.spawnManagersCollection.GetItem<GameObject>(item.type).
            GetComponent<SpawnManager>();

            if (spawnManager.gameObject.activeSelf)
            {
                spawnManager.StartRecording();
            }
        }
    }

    private void OnRevive()
    {
    }

    protected void OnComplete()
    {
        // Dispose runs before the swap so this state's handlers stop firing; the owner picks up
        // the new state through UpdateState.
        Dispose();
        _state = _completeState;
        _state.Initialize();
    }

    protected void OnTutorial()
    {
        Dispose();
        _state = new TutorialRunState(_gameManager, _player);
    }

    protected void OnPlayerDead()
    {
        Dispose();
        _state = new FailState(_gameManager);
        _state.Initialize();
    }

    public override LevelState UpdateState(GameManager gameManager)
    {
        return _state;
    }

    protected override void Dispose()
    {
        base.Dispose();
        // StopTime(false) is the same call SwitchGrid makes when the grid closes and the game
        // screen returns.
        StopTime(false);
        _player.DeathEvent -= OnPlayerDead;
        DataRouter.UnsubscribeFrom(DataType.ReachLevelEnd, OnComplete);
        DataRouter.UnsubscribeFrom(DataType.SavePosition, SaveProgress);
        DataRouter.UnsubscribeFrom(DataType.CardMinigameActivate, SetCompleteStateHustler);
        DataRouter.UnsubscribeFrom(DataType.ExperiencedExplorer, SetCompleteStateExpiriencedExplorer);
        DataRouter.UnsubscribeFrom(DataType.PlayerInterract, OnFirstInterract);
    }
}
