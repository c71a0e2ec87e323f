using System;
using System.Collections.Generic;
using UnityEngine;
using PathologicalGames;

public class ProjectileSpawnPoint : SpawnPoint
{
  public delegate void SpawnDelegate(GameObject projectile);
  public event   SpawnDelegate SpawnEvent;
  public event   SpawnDelegate DespawnEvent;
  public ProjectileSpawnDirection direction;
  public CustomItemType subType = CustomItemType.Default;
  public string   id;
  public float    delay;
  public float    speed;
  public ProjectileBehaviour projectilePrefab;                                  // The projectile to spawn
  public bool     spawnSwarm;                                                   // Spawn multiple projectiles or not

  [SerializeField]
  public bool     armed           { get; protected set; }                       // To get if the spawnpoint is armed and ready to release projectile

  [Header("Swarm")]
  public int      count           = 1;                                          // Amount of projectiles in the wawe
  public float    radius          = 2f;                                         // Radius of the wawe
  public float    safeDistance    = 1f;                                         // Distance around each projectiles in the wawe

  protected Marker3D              _marker;                                      // Marker to alert player
  protected ProjectileBehaviour   _projectile;                                  // To get a ref to the projectile once spawned (when single projectile is necessary)
  protected List<ProjectileBehaviour> _projectiles  = new List<ProjectileBehaviour>();      // For getting ref to the projectiles once spawned (when swarm is turned on)
  protected Timer                 _launchTimer;                                 // Timer for projectile release
  protected float                 _defaultSpeed;                                // Speed from prefab
  protected Transform             _target;                                      // Target (the player) if necessary

  //  Init  ------------------------------------------------------------------//

  void    Start()
  {

  }

  public virtual void Init()
  {
    _defaultSpeed = speed;                                                      // Store the speed directly edited on prefab
    _launchTimer = new Timer();
  }

  /// <summary>
  /// Set the target (the player)
  /// </summary>
  /// <param name="target"></param>
  public void     SetTarget(Transform target)
  {
    _target = target;
  }

  //  Release  ---------------------------------------------------------------//

  /// <summary>
  /// Prepare a projectile for release
  /// </summary>
  /// <param name="marker">Aler to show player when spawning object is about to spawn</param>
  public virtual void   PrepareRelease(Marker3D marker)
  {
    if (!armed)
    {
      _launchTimer.SetTimeLimit = delay;                                        // Set timer before launching projectile
      _launchTimer.onTimeUp += new Timer.TimeUpDelegate(Spawn);
      _launchTimer.onTimeUp += new Timer.TimeUpDelegate(Release);
      _launchTimer.StartTimer();                                                // Start timer

      _marker = marker;
      _marker.UpdateByPosition(transform.position);

      armed = true;
    }
  }

  /// <summary>
  /// Turn off timer and disable projectile from spawning
  /// </summary>
  public virtual void     CancelRelease()
  {
    if (armed)
    {
      armed = false;

      _launchTimer.onTimeUp -= new Timer.TimeUpDelegate(Spawn);
      _launchTimer.onTimeUp -= new Timer.TimeUpDelegate(Release);
      _launchTimer.Reset();
    }

    if(_marker)
      Destroy(_marker.gameObject);
  }

  void    Update()
  {
    if (armed)
    {
      _launchTimer.TryTick();

      UpdateMarker();
    }
  }

  protected virtual void UpdateMarker()
  {
    if(_launchTimer.isTicking && _marker != null)
    {
      float markerMarginVert  = 1f;                                             // Margin on the screen (update accordingly the prefab size)
      float markerMarginHori  = 1f;                                             // Margin on the screen (update accordingly the prefab size)

      Vector3 screenCameraBounds  = Camera.main.ViewportToWorldPoint(new Vector3(1f, 1f));

      Vector3 newPos = Vector3.zero;

      // Vertical check
      if (direction == ProjectileSpawnDirection.Vertical)
      {
        newPos = new Vector3((transform.position.x > screenCameraBounds.x) ? screenCameraBounds.x - markerMarginHori : transform.position.x, screenCameraBounds.y - markerMarginVert, 0f);
      }
      // Horizontal check
      else
      {
        newPos = new Vector3(screenCameraBounds.x - markerMarginHori, transform.position.y, 0f);
      }

      _marker.UpdateByPosition(newPos);
    }
  }

  /// <summary>
  /// Spawn a wawe/single projectile on release
  /// </summary>
  public void     Release()
  {
    Destroy(_marker.gameObject);

    armed = false;                                                              // Ready to be armed for the next wave
    _launchTimer.onTimeUp -= new Timer.TimeUpDelegate(Spawn);
    _launchTimer.onTimeUp -= new Timer.TimeUpDelegate(Release);
    _launchTimer.Reset();                                                       // Reset timer

    for (int i = 0; i < _projectiles.Count; i++)
    {
      if (_projectiles[i].launched)                                             // Released with an earlier wave
        continue;

      _projectiles[i].Release();
      SetUpRelease(_projectiles[i]);                                            // Some units need some specific setup before releasing
      OnSpawn(_projectiles[i]);
    }
  }

  protected virtual void SetUpRelease(ProjectileBehaviour projectile)
  {

  }

  //  Spawn  -----------------------------------------------------------------//

  public virtual void   Spawn()
  {
    Vector3 center  = Vector3.zero;
    Vector3 spawnTraj = Vector3.zero;
    Quaternion rotation = Quaternion.Euler(0f, 0f, 0f);

    // Vertical
    if (direction == ProjectileSpawnDirection.Vertical)
    {
      rotation      = Quaternion.Euler(0f, 0f, -180f);
      spawnTraj     = Vector3.down;
      center        = transform.position;
    }
    // Horizontal
    else
    {
      Vector3 screenCameraBounds = Camera.main.ViewportToWorldPoint(new Vector3(1f, 1f));

      rotation      = Quaternion.Euler(0f, 0f, 90f);
      spawnTraj     = Vector3.left;
      center        = new Vector3(screenCameraBounds.x, transform.position.y, 0f);
    }

    SpawnSwarm(center, rotation, spawnTraj, count, radius, safeDistance);
  }

  protected void SpawnSwarm(Vector3 center, Quaternion rotation, Vector3 spawnDirection, int spawnCount, float spawnRadius, float spawnSafeDistance)
  {
    int circleCount = Mathf.CeilToInt(spawnRadius / spawnSafeDistance);

    List<Vector3> circlePositions = new List<Vector3>();
    for (int i = 0; i < circleCount; i++)
    {
      Vector3 pos1 = new Vector3();
      Vector3 pos2 = new Vector3();
      pos1.x    = center.x + i * spawnSafeDistance;
      pos2.x    = center.x + i * spawnSafeDistance;

      for (int j = 0; j < circleCount; j++)
      {
        pos1.y = center.y + j * spawnSafeDistance;
        pos2.y = center.y - j * spawnSafeDistance;

        if (!circlePositions.Contains(pos1))
          circlePositions.Add(pos1);

        if (!circlePositions.Contains(pos2))
          circlePositions.Add(pos2);
      }
    }

    for (int i = 0; i < circleCount; i++)
    {
      Vector3 pos1 = new Vector3();
      Vector3 pos2 = new Vector3();
      pos1.x = center.x - i * spawnSafeDistance;
      pos2.x = center.x - i * spawnSafeDistance;

      for (int j = 0; j < circleCount; j++)
      {
        pos1.y = center.y + j * spawnSafeDistance;
        pos2.y = center.y - j * spawnSafeDistance;

        if (!circlePositions.Contains(pos1))
          circlePositions.Add(pos1);

        if (!circlePositions.Contains(pos2))
          circlePositions.Add(pos2);
      }
    }

    spawnCount       = Mathf.Clamp(spawnCount, 0, circlePositions.Count);
    for (int i = 0; i < spawnCount; i++)
    {
      Vector3 pos   = circlePositions[UnityEngine.Random.Range(0, (_projectiles.Count > 0 ? circlePositions.Count : 1))];
      GameObject instance = PoolManager.Pools[PoolName.PROJECTILES].Spawn(projectilePrefab.transform, pos, rotation).gameObject;
      circlePositions.Remove(pos);

      ProjectileBehaviour projectile = instance.GetComponent<ProjectileBehaviour>();
      projectile.Init();
      projectile.speed  = speed;
      projectile.SetDirection(spawnDirection);
      projectile.DestroyEvent += Despawn;

      SetUpProjectile(ref projectile);                                          // Some units need some specific setup first

      _projectiles.Add(projectile);
    }
  }

  protected virtual void  SetUpProjectile(ref ProjectileBehaviour projectile)
  {

  }

  //  Modifier  --------------------------------------------------------------//

  public void ChangeSpeedBy(float value)
  {
    speed   = _defaultSpeed + value;                                            // Change speed of the next projectile to be released

    _projectiles.ForEach((element)=>
      {
        element.ChangeSpeed(speed);                                             // Change speed of the currently spawned projectile
      });
  }

  //  Despawn  ---------------------------------------------------------------//

  private void OnSpawn(ProjectileBehaviour projectile)
  {
    if (SpawnEvent != null)
      SpawnEvent(projectile.gameObject);
  }

  private void OnDespawn(ProjectileBehaviour projectile)
  {
    if (DespawnEvent != null)
      DespawnEvent(projectile.gameObject);
  }

  protected virtual void  Despawn(ProjectileBehaviour sender)
  {
    for (int i = 0; i < _projectiles.Count; i++)
    {
      if (_projectiles[i] == sender)
      {
        _projectiles[i].DestroyEvent -= Despawn;

        _projectiles[i].Dispose();                                              // Call cleaning before despawn

        PoolManager.Pools[PoolName.PROJECTILES].Despawn(_projectiles[i].transform);
      }
    }

    _projectiles.Remove(sender);

    OnDespawn(sender);
  }

  public virtual void RemoveProjectile(ProjectileBehaviour projectile)
  {
    for (int i = 0; i < _projectiles.Count; i++)
    {
      if (_projectiles[i] == projectile)
      {
        _projectiles[i].DestroyEvent -= Despawn;

        _projectiles[i].Dispose();
        break;
      }
    }

    _projectiles.Remove(projectile);
  }

  public List<ProjectileBehaviour>    SpawnedProjectiles
  {
    get
    {
      return _projectiles;
    }
  }

  protected virtual void  DespawnAll()
  {
    for (int i = 0; i < _projectiles.Count; i++)
    {
      _projectiles[i].DestroyEvent -= Despawn;

      _projectiles[i].Dispose();                                                // Call cleaning before despawn

      PoolManager.Pools[PoolName.PROJECTILES].Despawn(_projectiles[i].transform);
    }

    _projectiles.Clear();
  }

  public virtual void     Dispose()
  {
    if (armed)                                                                  // Clean spawn point in case a projectile hasn't spawned yet
    {
      armed = false;

      _launchTimer.onTimeUp -= new Timer.TimeUpDelegate(Spawn);
      _launchTimer.onTimeUp -= new Timer.TimeUpDelegate(Release);
      _launchTimer.Reset();
    }

    DespawnAll();

    if(_marker)
      Destroy(_marker.gameObject);
  }
}
