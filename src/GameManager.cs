/*
 * Runs the gameplay state. EnterState subscribes DataRouter handlers for restart, quit, bot
 * toggling, slow-motion power-ups and checkpoints, then starts the level state machine at
 * IntroState, sets up the bot agent and starts the world's playlist. Each frame, Update advances
 * the level state, which hands back its own successor. It then updates the bot, DataRouter
 * subscriptions and four TimeManager channels. Restart and Quit both go through ForceEndLevel,
 * which unsubscribes the handlers, restores the time scale, ends a running level and resets the
 * shared static systems before a scene loads.
 */
using DataTransfer;
using System;
using Soomla.Levelup;
using UnityEngine;
using UnityEngine.SceneManagement;

public class GameManager : CoreStateBase, IDataObserver
{
    public GameUI ui;
    public Player playerPrefab;
    public Transform spawnPoint;
    public CustomCollection   spawnableCollection;
    public CustomPrefabCollection     spawnManagersCollection;
    public CustomPrefabCollection     backgroundsCollection;
    public CustomPrefabCollection     poolsCollection;
    public Tutorialmanager tutorialManager;
    public GridHUD gridHUD;
    public PowerUpManager powerUpManager;
    public BackgroundManager backgroundManager;
    public Player player;
    public CameraBehaviour gameCamera;
    public Vector3 defaultSpawnPosition;

    /// <summary>
    /// Kept out of Unity serialization, so no Inspector or scene value is stored for it. EnterState
    /// clears it on every entry.
    /// </summary>
    [NonSerialized]
    public bool checkPointReached;

    private LevelState _level;

    private PlayerIA _iagent;

    public void Restart()
    {
        ForceEndLevel();
        // Reloading the active scene by its build index rebuilds the level from scratch after
        // ForceEndLevel has reset the shared systems.
        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
    }

    public void Quit()
    {
        // The power-up that was temporarily equipped for this run is spent on quit, and the
        // temporary id is cleared only after the state change has been requested.
        string powerUpId = GameRoot.Grow.Instance.GetTemporaryEquippedGoodID();

        powerUpManager.TrySpendGood(powerUpId);

        GameRoot.Music.Stop();
        ForceEndLevel();
        GameRoot.GoToState(StateEnum.MenuState);
        GameRoot.Grow.Instance.ResetTemporaryEquipGoodID();
    }

    private void ForceEndLevel()
    {
        Dispose();
        // Restores Unity's global time scale to normal, so the next scene does not start with a
        // pause or slowdown.
        Time.timeScale = 1;

        // The level is ended only while it is still Running, and false is passed to End.
        if (GameRoot.Level.GetCurrentLevel().State == Level.LevelState.Running)
        {
            GameRoot.Level.GetCurrentLevel().End(false);
        }

        // These static systems are reset so that subscriptions, timers and scores from this level
        // do not carry into the next scene.
        DataRouter.Reinitialize();
        TimeManager.Reinitialize();
        ScoreManager.Reinitialize();
        GameRoot.Hint.Hide();
        GameRoot.Achievements.Init();
    }

    public override void EnterState()
    {
        base.EnterState();

        DataRouter.SubscribeTo(DataType.LevelRestart, Restart);
        DataRouter.SubscribeTo(DataType.QuitLevel, Quit);
        DataRouter.SubscribeTo(DataType.BotActivated, SwitchBot);
        DataRouter.SubscribeTo(DataType.UnbreeakableFocusActivate, OnSlowTraps);
        DataRouter.SubscribeTo(DataType.SlowMotionActivate, OnSlowTime);
        DataRouter.SubscribeTo(DataType.SavePointReached, OnSaveProgress);

        ui.ToggleScreen(ToggleUIObjects.Game);

        // Update replaces _level with whatever UpdateState returns, so this is only the starting
        // state.
        _level = new IntroState(this);
        _iagent = new WorkIA();
        _iagent.Initialize(this);
        ui.ToggleBotIndicator(_iagent.enabled);

        // Cleared on every entry, so a checkpoint from an earlier run is not kept.
        checkPointReached = false;

        GameRoot.Music.CurrentPlayList = GameRoot.Level.GetCurrentWorldInfo().playlist;
        GameRoot.Music.PlayCurrentPlayList();
    }

    private void OnSlowTime()
    {
        // The payload is the amount taken off the scale. For example, 0.3 sets both the Player and
        // Trap channels to 0.7.
        float value = DataRouter.GetData<float>(DataType.SlowMotionActivate);
        TimeManager.SetScaleFor(TimeChannelType.Player, 1.0f - value);
        TimeManager.SetScaleFor(TimeChannelType.Trap, 1.0f - value);
    }

    private void OnSaveProgress()
    {
        checkPointReached = true;
    }

    private void OnSlowTraps()
    {
        // Only the Trap channel changes here. With a value of 0.5, traps run at half speed while
        // the player keeps normal speed.
        float value = DataRouter.GetData<float>(DataType.UnbreeakableFocusActivate);
        TimeManager.SetScaleFor(TimeChannelType.Trap, 1.0f - value);
    }

    private void Update()
    {
        // UpdateState returns the state to use on the next frame, which may be the same object or
        // a new one.
        _level = _level.UpdateState(this);

        _iagent.UpdateState();

        DataRouter.UpdateSubscriptions();

        
        TimeManager.UpdateTimer(TimeChannelType.Player);
        TimeManager.UpdateTimer(TimeChannelType.Default);
        TimeManager.UpdateTimer(TimeChannelType.Trap);
        TimeManager.UpdateTimer(TimeChannelType.UI);
    }

    private void SwitchBot()
    {
        if (_iagent.enabled)
        {
            _iagent.Disable();
        }
        else
        {
            _iagent.Enable();
        }

        // The indicator shows the agent's enabled flag as it is after the toggle.
        ui.ToggleBotIndicator(_iagent.enabled);
    }

    public bool IsAiMode()
    {
        return _iagent.enabled;
    }

    private void Dispose()
    {
        // Removes every handler EnterState added, using the same method groups, so none of them
        // fire after the level ends.
        ui.ToggleScreen(ToggleUIObjects.Loading);

        DataRouter.UnsubscribeFrom(DataType.LevelRestart, Restart);
        DataRouter.UnsubscribeFrom(DataType.QuitLevel, Quit);
        DataRouter.UnsubscribeFrom(DataType.BotActivated, SwitchBot);
        DataRouter.UnsubscribeFrom(DataType.UnbreeakableFocusActivate, OnSlowTraps);
        DataRouter.UnsubscribeFrom(DataType.SlowMotionActivate, OnSlowTime);
        DataRouter.UnsubscribeFrom(DataType.SavePointReached, OnSaveProgress);
    }
}
