/*
 * Sets up a level in one pass and then hands control to the run. The constructor resolves the
 * current world and activates that world's pools. It makes sure spawn points exist, instantiating
 * the level prefab when the scene has none, then points the grid HUD at them, builds the player
 * from the equipped good and wires each spawn manager to the points of its type. Spawn points must
 * be found before the grid, player and spawners use them, and the player must exist before
 * spawners get its transform. It then picks the tutorial run or power selection, starts the level,
 * shows the background and sends level-start analytics; UpdateState returns the chosen state.
 */
using System.Collections.Generic;
using DataTransfer;
using Soomla.Store;
using UnityEngine;

public class PrebuildState : LevelState
{
    private CustomCollection _spawnableCollectionWorld;
    private CustomPrefabCollection _spawnManagersCollection;
    private Player _player;
    private CustomItemType _currentWorld;

    protected int _chunkSize = 10;

    public PrebuildState(GameManager gameManager) :base(gameManager)
    {
        _gameManager = gameManager;
        // The world type read here drives every per-world lookup below: pool activation, the
        // spawnable sub-collection and the background.
        _currentWorld = GameRoot.Level.GetCurrentWorldInfo().type;
        _spawnableCollectionWorld = _gameManager.spawnableCollection.GetItem<CustomCollection>(_currentWorld);
        _spawnManagersCollection = _gameManager.spawnManagersCollection;

        // These are the spawn points already in the scene; if there are none, InitSpawnPoints
        // replaces this array with the points of a freshly instantiated level prefab.
        SpawnPoint[] allSpawnPoints = Object.FindObjectsOfType<SpawnPoint>();

        InitPools();
        InitSpawnPoints(ref allSpawnPoints);
        InitGrid(allSpawnPoints);
        InitPlayer(allSpawnPoints);
        InitSpawnManagers(allSpawnPoints);

        // Stored only after every Init step, so the manager never holds a half-built player;
        // PowerPurchaseState reads it from here to rebuild power selection.
        _gameManager.player = _player;

        // The tutorial check is keyed by the world index and the level index within that world; a
        // true result runs the tutorial instead of power selection.
        if (_gameManager.tutorialManager.CheckTutorial(GameRoot.Level.GetCurrentWorldInfo().index, GameRoot.Level.GetCurrentWorldInfo().GetCurrentLevelInfo().index))
        {
            _state = new TutorialRunState(_gameManager, _player);
        }
        else
        {
            _state = new PowerSelectState(_player, _gameManager);
        }

        GameRoot.Level.GetCurrentLevel().Start();
        InitBackGround();
        SendAnalyticsEvents();
    }

    /// <summary>
    /// Enables only the pool objects whose type matches the current world and disables every other
    /// one, so pools of other worlds stay switched off.
    /// </summary>
    private void InitPools()
    {
        for (int i = 0; i < _gameManager.poolsCollection.collection.Count; i++)
        {
            PrefabItemInfo itemInfo = _gameManager.poolsCollection.collection[i];

            if (itemInfo.type == _currentWorld)
            {
                itemInfo.item.SetActive(true);
            }
            else
            {
                itemInfo.item.SetActive(false);
            }
        }
    }

    /// <summary>
    /// The background's BackgroundManager is stored on the manager and its object is activated
    /// before Init is called, so Init runs on an active object.
    /// </summary>
    private void InitBackGround()
    {
        _gameManager.backgroundManager = _gameManager.backgroundsCollection.GetItem<GameObject>(_currentWorld).GetComponent<BackgroundManager>();
        _gameManager.backgroundManager.gameObject.SetActive(true);
        _gameManager.backgroundManager.Init();
    }

    private void InitGrid(SpawnPoint[] allSpawnPoints)
    {
        _gameManager.gridHUD.spawnPoints = allSpawnPoints;
        _gameManager.gridHUD.InitGridPositions();
    }

    /// <summary>
    /// Passed by ref because the array is replaced after the level prefab is instantiated; without
    /// ref the constructor would keep the empty array, and the grid, player and spawners would see
    /// no points.
    /// </summary>
    private void InitSpawnPoints(ref SpawnPoint[] allSpawnPoints)
    {
        if(allSpawnPoints.Length == 0)
        {
            GameObject levelObject = GameRoot.Level.GetCurrentWorldInfo().GetCurrentLevelInfo().levelPrefab;
            Object.Instantiate(levelObject);

            allSpawnPoints = Object.FindObjectsOfType<SpawnPoint>();
        }
    }

    /// <summary>
    /// The new instance is placed at the default spawn position and then takes the equipped good's
    /// stats; Initialize runs last so it sees every copied value.
    /// </summary>
    private void InitPlayer(SpawnPoint[] allSpawnPoints)
    {
        GameObject playerObject = Object.Instantiate(_gameManager.playerPrefab.gameObject);
        SetPlayerDeafultPosition(playerObject, allSpawnPoints);
        // The helper above only writes _gameManager.defaultSpawnPosition; this line is what
        // actually moves the player there.
        playerObject.transform.position = _gameManager.defaultSpawnPosition;
        _player = playerObject.GetComponent<Player>();

        GameObject avatarObject = GameRoot.Equipable.GetGoodPrefab;

        _player.avatarPrefab = avatarObject;
        _player.runSpeed = GameRoot.Equipable.GetGoodInfo.speed;
        _player.SetHealth = GameRoot.Equipable.GetGoodInfo.health;
        _player.debuffInfluence = GameRoot.Equipable.GetGoodInfo.debufInfluence;
        _player.trait = GameRoot.Equipable.GetGoodInfo.trait;
        _player.secondaryTrait = GameRoot.Equipable.GetGoodInfo.secondaryTrait;

        _player.Initialize();
    }

    /// <summary>
    /// The manager's own spawn point is the fallback. The first spawn point of type Character
    /// overrides it, and the break means any later Character points are ignored.
    /// </summary>
    private void SetPlayerDeafultPosition(GameObject playerObject, SpawnPoint[] allSpawnPoints)
    {
        _gameManager.defaultSpawnPosition = _gameManager.spawnPoint.transform.position;

        for (int i = 0; i < allSpawnPoints.Length; i++)
        {
            SpawnPoint spawnPoint = allSpawnPoints[i];

            if (spawnPoint.type == CustomItemType.Character)
            {
                _gameManager.defaultSpawnPosition = spawnPoint.transform.position;
                break;
            }
        }
    }

    /// <summary>
    /// A spawner is set up only if its object exists, is active, and the world's spawnable
    /// collection has a sub-collection of the same type; any other spawner is skipped and left as
    /// it is. The sub-collection's first entry becomes the default prefab, so that sub-collection
    /// must hold at least one entry. Points are matched by type: three points of this spawner's
    /// type give a three-element array, and zero matches give an empty one.
    /// </summary>
    private void InitSpawnManagers(SpawnPoint[] allSpawnPoints)
    {
        for (int i = 0; i < _spawnManagersCollection.Count(); i++)
        {
            PrefabItemInfo item = _spawnManagersCollection.collection[i];

            // check if the spawn manager exists in the collection
            if (_spawnManagersCollection.GetItem<GameObject>(item.type) == null)
            {
                continue;
            }

            // get the spawner
            SpawnManager spawner = _spawnManagersCollection.GetItem<GameObject>(item.type).GetComponent<SpawnManager>();

            // check if the spawner is active
            if (!spawner.gameObject.activeSelf)
            {
                continue;
            }

            // check if the spawnable collection contains this spawner collection
            if (!_spawnableCollectionWorld.ContainsItem<CustomPrefabCollection>(item.type))
            {
                continue;
            }

            // get the spawnable collection
            CustomPrefabCollection spawnableCollection = _spawnableCollectionWorld.GetItem<CustomPrefabCollection>(item.type);

            // choose the default in case there is no need in custom spawns
            GameObject defaultSpawn = spawnableCollection.GetItem<GameObject>(spawnableCollection.collection[0].type);

			// spawn points list
			List<Transform> spawnTransforms = new List<Transform>();

            // set up spawn points for this type
            for (int pointIndex = 0; pointIndex < allSpawnPoints.Length; pointIndex++)
            {
                SpawnPoint spawnPoint = allSpawnPoints[pointIndex];

                // if they are the same type - add this point to the spawner
                if (spawnPoint.type == item.type)
                {
					spawnTransforms.Add(spawnPoint.transform);
                }
            }

			Transform[] spawnPoints = spawnTransforms.ToArray();

            // initialize the spawn manager
            spawner.Dispose();
            spawner.playerTransform = _player.transform;
            spawner.spawnPoints = spawnPoints;
            spawner.gameCamera = Camera.main;
            spawner.defaultSpawnPrefab = defaultSpawn;
            spawner.spawnItems = spawnableCollection.collection;
            // This call comes after the Dispose call and after every assignment above, so the
            // spawner initializes with this level's player, points, camera and prefabs.
            spawner.MainInitialize();
        }
    }

    public override void Initialize()
    {
    }

    public override void SwitchState()
    {
        base.SwitchState();
    }

    /// <summary>
    /// Returns the tutorial or power-selection state that the constructor chose, on every call.
    /// </summary>
    public override LevelState UpdateState(GameManager gameManager)
    {
        return _state;
    }

    /// <summary>
    /// Sends two events under the same LevelStart key. The first sets LevelSelect to true, and the
    /// second carries the level name and the equipped dog's name. The two calls differ only in the
    /// last flag passed to AnalyticsManager.
    /// </summary>
    private void SendAnalyticsEvents()
    {
        string key = DataType.LevelStart.ToString();

        Dictionary<string, object> parametersOne = new Dictionary<string, object>();
        parametersOne.Add(DataType.LevelSelect.ToString(), true);
        AnalyticsManager.SendEvent(key, parametersOne, true);

        Dictionary<string, object> parametersTwo = new Dictionary<string, object>();
        parametersTwo.Add(Prefs.LEVEL_ID, GameRoot.Level.GetCurrentLevel().Name);
        parametersTwo.Add(Prefs.DOG_ID, GameRoot.Equipable.GetGoodInfo.name);
        AnalyticsManager.SendEvent(key, parametersTwo, false);
    }

    protected override void Dispose()
    {
    }
}
