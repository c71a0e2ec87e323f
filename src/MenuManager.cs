/*
 * Controls the menu state. EnterState starts the menu music and subscribes DataRouter handlers for
 * world, level and character selection and for clearing progress. It then shows either the start
 * screen or the level list, depending on whether a world is selected, and it can jump straight
 * into a game when GameRoot defaults are enabled. The Go methods switch screens on the shared UI
 * and close the global slider. LeaveState disposes the power-up list, sets a saved speech counter
 * to zero and loads the game scene, so GameStart, after showing the loading screen, is how the
 * player gets from the menu to play.
 */
using UnityEngine;
using System.Collections.Generic;
using Soomla.Store;
using DataTransfer;
using Soomla.Levelup;

public class MenuManager : CoreStateBase
{
    public UIManager ui;
    public LevelsUI levelUI;
    public LevelInfoUI levelInfoUI;
    public ScrollListUI powerUpListUI;
    public KennelUI kennelUI;
    public TrophyRoomUI trophyRoom;
    public GlobalSliderUI slider;

    void Start ()
    {

    }

    /// <summary>
    /// Gives one unit of each good in the power-up category.
    /// </summary>
    private void RefillPowerUps()
    {
        List<VirtualGood> powerUpsVirtualGoods = GameRoot.Grow.GetGoodsByCategory(GrowAssets.POWERUP_CATEGORY.Name);

        foreach (VirtualGood item in powerUpsVirtualGoods)
        {
            GameRoot.Grow.GiveGood(item.ID, 1);
        }
    }


    public override void EnterState()
    {
        base.EnterState();

        GameRoot.Music.Play(PlaylistType.MenuTheme, false);

        GameRoot.Social.SubscribeEvents();

        DataRouter.SubscribeTo(DataType.LevelSelect, OnLevelSelect);
        DataRouter.SubscribeTo(DataType.WorldSelect, OnWorldSelect);
        DataRouter.SubscribeTo(DataType.WorldReset, OnUnselectWorld);
        DataRouter.SubscribeTo(DataType.CharacterSelectedScreen, ShowCharactersScreen);
        DataRouter.SubscribeTo(DataType.CharacterSelected, OnCharacterSelect);
        DataRouter.SubscribeTo(DataType.ClearProgress, OnClearProgress);

        // InitGame runs first, so the normal menu screen is set up before InitDefaults may replace
        // it by starting a game.
        InitGame();

        InitDefaults();
        slider.Init();
    }

    public void InitDefaults()
    {
        // With enableDefaults set on GameRoot, the menu selects the configured world and level
        // index and starts at once, skipping the selection screens.
        if (GameRoot.instance.enableDefaults)
        {
            GameRoot.Level.SelectWorld(GameRoot.instance.defaultWorld);
            GameRoot.Level.SelectLevel(GameRoot.instance.defaultLevelIndex);

            GameStart();
        }
    }

    public override void LeaveState()
    {
        Dispose();
        // Leaving the menu always loads the game scene, so any call to LeaveState starts a game.
        GameRoot.GoToState(StateEnum.GameState);
    }

    private void Update()
    {
    }

    public void InitGame()
    {
        //if current world isn't null, proceed
        if (GameRoot.Grow.levelUpManager.GetCurrentWorldInfo() == null)
        {
            // When no world is selected, the start screen appears; otherwise the level list for
            // the selected world opens.
            ui.ToggleScreen(ToggleUIObjects.Start);
        }
        else
        {
            InitLevelsUI();
        }
    }

    public void GoMainMenu()
    {
        ui.ToggleScreen(ToggleUIObjects.Start);
    }

    public void GoSettings()
    {
        ui.ToggleScreen(ToggleUIObjects.Settings);
    }

    public void GoLevelSelect()
    {
        ui.ToggleScreen(ToggleUIObjects.LevelSelect);
        levelUI.ToggleScreen(ToggleUIObjects.LevelSelect);
        slider.Switch(false);
    }

    public void GoLevelSettings()
    {
        levelUI.ToggleScreen(ToggleUIObjects.CharacterSelectScreen);
        levelInfoUI.Init();
        slider.Switch(false);

        // Reports the level selection to analytics as a single true-valued entry, keyed by the
        // event name.
        AnalyticsManager.SendEvent(DataType.LevelSelect.ToString(), new Dictionary<string, object> { { DataType.LevelSelect.ToString(), true } });
    }

    public void GoKennel()
    {
        ui.ToggleScreen(ToggleUIObjects.Kennel);
        kennelUI.Init();
    }

    public void GoCharacterInfo()
    {
        ui.ToggleScreen(ToggleUIObjects.CharacterProfile);
        slider.Switch(false);
    }

    public void GoPowerUpList()
    {
        ui.ToggleScreen(ToggleUIObjects.PowerUpsList);
        powerUpListUI.Init();
    }


    public void GoTrophyRoom()
    {
        ui.ToggleScreen(ToggleUIObjects.TrophyScreen);
        trophyRoom.Init();
        slider.Switch(false);
    }

    public void ToggleBackScreen()
    {
        ui.ToggleBackScreen();
        slider.Switch(false);
    }

    public void OnPlayButton()
    {
        AnalyticsManager.SendEvent
            (DataType.PlayButtonPressed.ToString(), new Dictionary<string, object> { { DataType.PlayButtonPressed.ToString(),
                true } });
        ui.ToggleScreen(ToggleUIObjects.WorldSelect);
        slider.Switch(false);
    }

    private void OnWorldSelect()
    {
        

        // The world id is taken from the payload sent with the WorldSelect message.
        GameRoot.Level.SelectWorld(DataRouter.GetData<string>(DataType.WorldSelect));

        InitLevelsUI();

        AnalyticsManager.SendEvent(DataType.WorldSelect.ToString(), new Dictionary<string, object> { { DataType.WorldSelect.ToString(), true } });
    }

    private void OnLevelSelect()
    {
        // Selects the level by the string id sent with the LevelSelect message, then opens the
        // level settings screen.
        GameRoot.Level.SelectLevel(DataRouter.GetData<string>(DataType.LevelSelect));

        GoLevelSettings();
    }

    private void InitLevelsUI()
    {
        // The screen is switched before levelUI is filled and its scroll view is reset.
        GoLevelSelect();
       
        levelUI.Init();
        levelUI.ResetScrollView();
    }

    public void GameStart()
    {
        ui.ToggleScreen(ToggleUIObjects.Loading);
        LeaveState();
    }

    private void OnCharacterSelect()
    {
        string charID = DataRouter.GetData<string>(DataType.CharacterSelected);
        // The same id both equips the character in the store and marks it as selected in the
        // avatar manager.
        GameRoot.Grow.EquipGood(charID);
        GameRoot.Equipable.TrySelectGood(charID);
    }

    private void ShowCharactersScreen()
    {
        ui.ToggleScreen(ToggleUIObjects.CharacterSelectScreen);
    }

    private void OnUnselectWorld()
    {
        // The level list is cleared before the world is unselected, and the player then returns to
        // world selection.
        levelUI.Dispose();
        GameRoot.Level.UnselectWorld();
        ui.ToggleScreen(ToggleUIObjects.WorldSelect);
        slider.Switch(false);
    }

    private void OnClearProgress()
    {
        GameRoot.Level.ClearProgress();
    }

    private void Dispose()
    {
        powerUpListUI.Dispose();
        // Resets the saved PLAYER_SPEECH_COUNT to 0 every time the menu is left.
        PlayerPrefs.SetInt(Prefs.PLAYER_SPEECH_COUNT, 0);
    }
}
