/*
 * Runs a test scene: it initialises the player and power-ups and answers level restarts with level
 * starts. Each frame it handles debug keys, advances the player and trap timer channels, and
 * schedules a DataRouter subscription update for the end of the frame. Other handlers scale time
 * channels, record and restore the platform spawner, or send a random card result.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using DataTransfer;
using TimeLogic;

public class TestGameManager : GameManager
{
    #region Public Vars
    //-------------------------------------------------------------------------------------
    public GameObject[] spawnedPlatforms;
    public SpawnManager platformSpawnManger;

    #endregion

    #region Private Vars
    //-------------------------------------------------------------------------------------
    private PlayerIA _iagent;
    private Vector3 _spawnPosition;
    #endregion


    #region Unity Event Methods
    //------------------------------------------------------------------------------------
    private void Start ()
    {
        player.Initialize();
        powerUpManager.TutorialInit();

        // Subscribing before the LevelRestart send below means StartLevel is registered by the
        // time that first restart goes out.
        DataRouter.SubscribeTo(DataType.LevelRestart, StartLevel);

        DataRouter.SendData(DataType.LevelRestart, true);
        powerUpManager.SelectPower(DataType.TrapDestructionActivate, SlotType.Main);
        player.Initialize();

        Holoville.HOTween.HOTween.Init();
    }

    void StartLevel()
    {
        DataRouter.SendData(DataType.LevelStart, true);
    }

    void Update()
    {
        if(Input.GetKeyDown(KeyCode.M))
        {
            int sceneCount = SceneManager.sceneCount;

            for (int i = 0; i < sceneCount; i++)
            {
                // M toggles the mini-game scene: if it is already among the loaded scenes it is
                // unloaded, and otherwise build index 3 is loaded additively.
                if (SceneManager.GetSceneAt(i) == SceneManager.GetSceneByName("Level 3 - Mini game"))
                {
                    SceneManager.UnloadScene("Level 3 - Mini game");

                    return;
                }
            }

            SceneManager.LoadScene(3, LoadSceneMode.Additive);
        }

        if (Input.GetKeyUp(KeyCode.T))
        {
            // T starts a 3-second timer on the player channel. LoadCardScene then loads scene 3
            // and sets a 2-second timer to unload it, so at time scale 1 the scene appears at 3 s
            // and leaves at 5 s.
            TimeManager.SetTimer(TimeChannelType.Player, 3f, LoadCardScene, true, false);
        }

        if(Input.GetKeyUp(KeyCode.S))
        {
            DataRouter.SendData(DataType.ContactWithPowerSlot, true);
        }

        TimeManager.UpdateTimer(TimeChannelType.Player);
        TimeManager.UpdateTimer(TimeChannelType.Trap);

        // A new coroutine starts every frame, each one waiting for that frame's end before calling
        // UpdateSubscriptions.
        StartCoroutine(UpdateSubscriptionsAtEndOfFrame());
    }

    IEnumerator UpdateSubscriptionsAtEndOfFrame()
    {
        yield return new WaitForEndOfFrame();

        DataRouter.UpdateSubscriptions();
    }

    void LoadCardScene()
    {
        SceneManager.LoadScene(3, LoadSceneMode.Additive);

        TimeManager.SetTimer(TimeChannelType.Player, 2f, UnloadCardScene, false, false);
    }

    void UnloadCardScene()
    {
        SceneManager.UnloadScene(3);
    }

    void OnCardPicked()
    {
        // Integer Random.Range excludes its upper bound, so result is 0 or 1 and each outcome has
        // even odds.
        int result = Random.Range(0, 2);

        if(result>0)
        {
            DataRouter.SendData(DataType.cardMinigameResult, true);
        }
        else
        {
            DataRouter.SendData(DataType.cardMinigameResult, false);
        }

        // Unsubscribes itself, so a single pick sends one result.
        DataRouter.UnsubscribeFrom(DataType.cardPicked, OnCardPicked);
    }

    void OnSlowTraps()
    {
        float slowDownSpeed = DataRouter.GetData<float>(DataType.UnbreeakableFocusActivate);
        
        // The scale is 1 minus the sent amount: 0.3 slows traps to 0.7, and 1 brings the scale to
        // 0.
        TimeManager.SetScaleFor(TimeChannelType.Trap, 1f - slowDownSpeed);
    }

    

    void OnSavePointReached()
    {
        _spawnPosition = DataRouter.GetData<Vector3>(DataType.SavePosition);

        // Recording starts at each save point so OnRevive can roll the platform spawner back to
        // this moment.
        platformSpawnManger.StartRecording();
    }

    void OnRevive()
    {
        platformSpawnManger.StopRecording();
        player.Reset();

        player.gameObject.transform.position = _spawnPosition;

        platformSpawnManger.ResetToLastRecord();
    }

    void OnDestroy()
    {
        int sceneCount = SceneManager.sceneCount;
        for (int i = 0; i < sceneCount; i++)
        {
            if (SceneManager.GetSceneAt(i) == SceneManager.GetActiveScene())
            {
                return;
            }
        }
    }
    #endregion

    #region Custom Public Methods
    //--------------------------------------------------------------------------------------

    void OnSlowTime()
    {
        float slowTime = DataRouter.GetData<float>(DataType.SlowMotionActivate);
        TimeManager.SetScaleFor(TimeChannelType.Player, 1f - slowTime);
        TimeManager.SetScaleFor(TimeChannelType.Trap, 1f -slowTime);
    }

    void OnTrapDestruction()
    {
    }
    #endregion


}
