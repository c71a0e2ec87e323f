/*
 * A persistent root object that holds the global managers and the list of top-level states. Awake
 * registers the static instance, can wipe PlayerPrefs, and keeps the object alive across scene
 * loads. Start initializes the managers and then loads the default state's scene. States can be
 * switched in two ways: GoToState loads the scene whose build index equals the StateEnum value,
 * while SetState and SetStateByType enter one of the listed state objects and leave the others.
 * The static properties give other code short access to the managers through instance.
 */
using Soomla.Levelup;
using UnityEngine;
using UnityEngine.SceneManagement;

public class GameRoot  : MonoBehaviour 
{
    /// <summary>
    /// When this is set, every Awake deletes all PlayerPrefs, which wipes saved progress.
    /// </summary>
    public bool resetPrefs;
    public SystemUI uiManager;
    public LevelManager levelManager;
    public GrowManager growManager;
    public MusicManager musicManager;
    public DataStorage dataStorage;
    public AchievementsManager achievementsManager;
    public SocialManager socialManager;
    public HintManager hintManager;
 
    public StateEnum defaultState;
    public bool enableDefaults;
    public CustomItemType defaultWorld;
    public int defaultLevelIndex;

    /// <summary>
    /// Set in Awake. Every static member below reads it, so Awake must have run before any of them
    /// is used.
    /// </summary>
    public static GameRoot instance {get; private set;}
    public CoreStateBase currentState { get; private set; }

    public CoreStateBase[] states;

    private void Awake()
    {
        Debug.Log("GameRoot > awake");
        instance = this;
        
        if (resetPrefs)
        {
            Debug.Log("GameRoot > reseting prefs");
            PlayerPrefs.DeleteAll();
            PlayerPrefs.Save();
        }
        
        // Keeps the root and its managers alive through the scene loads that GoToState performs.
        DontDestroyOnLoad(gameObject);
    }

    private void Start()
    {
        // The managers are initialized in this order, with GROW first and the UI last, before the
        // default state's scene is loaded.
        instance.growManager.InitGROW();
        instance.dataStorage.Init();
        instance.achievementsManager.Init();
        instance.socialManager.Init();
        instance.uiManager.Init();

        GoToState(defaultState);
    }

    private void Update()
    {
    }

    private void SetDefaultState()
    {
        foreach (var state in states)
        {
            if (state.stateType == defaultState)
            {
                SetState(state);

                return;
            }
        }
    }

    public static void SetStateByType(StateEnum type)
    {
        foreach (var state in instance.states)
        {
            if (state.stateType == type)
            {
                SetState(state);

                return;
            }
        }

        Debug.Log("GameRoot > there is no state like: "+type);
    }

    public static void SetState(CoreStateBase state)
    {
        Debug.Log("GameRoot > set new state: " + state);
        // Each listed state other than the new one gets LeaveState and has its GameObject
        // deactivated. The chosen state's GameObject is not reactivated here.
        foreach (var listedState in instance.states)
        {
            if (state != listedState)
            {
                listedState.LeaveState();
                listedState.gameObject.SetActive(false);
            }
        }

        // If the previous current state is also in the list and is not the new state, it receives
        // LeaveState both from the loop above and here.
        if (instance.currentState != null)
        {
            instance.currentState.LeaveState();
        }

        instance.currentState = state;
        state.EnterState();
    }

    public static void GoToState(StateEnum state)
    {
        // The enum value is used directly as the scene build index, so the order of StateEnum must
        // match the scene list in the build settings.
        SceneManager.LoadScene((int)state);
    }

    public static void ForceSetState()
    {
        // Enters the first CoreStateBase that Unity finds, without calling LeaveState on the
        // previous current state.
        var state = FindObjectOfType<CoreStateBase>();

        if (state != null)
        {
            instance.currentState = state;
            instance.currentState.EnterState();
        }
    }

    public static LevelManager Level
    {
        get
        {
            return instance.levelManager;
        }
    }

    public static GrowManager Grow
    {
        get
        {
            return instance.growManager;
        }
    }

    public static MusicManager Music
    {
        get
        {
            return instance.musicManager;
        }
    }

    public static DataStorage Storage
    {
        get
        {
            return instance.dataStorage;
        }
    }

    public static AchievementsManager Achievements
    {
        get
        {
            return instance.achievementsManager;
        }
    }

    public static EquipableGoodsManager Equipable
    {
        get
        {
            // This property reads the grow manager's avatarManager rather than a field of its own.
            return instance.growManager.avatarManager;
        }
    }

    public static SocialManager Social
    {
        get
        {
            return instance.socialManager;
        }
    }

    public static HintManager Hint
    {
        get
        {
            return instance.hintManager;
        }
    }

    public static SystemUI UI
    {
        get
        {
            return instance.uiManager;
        }
    }
}
