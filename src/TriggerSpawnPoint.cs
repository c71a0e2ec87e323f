#region

using UnityEngine;

#endregion

public class TriggerSpawnPoint : SpawnPoint
{
    public Transform[] spawnPoints;

    private void Start()
    {
    }

    // Update is called once per frame
    private void Update()
    {
    }
}
