/*
 * Spawns anchors each frame and shows their attach area while dog vision is active. DogVision data
 * above zero sets a flag that is read when each anchor is spawned. A spawn point carrying an
 * IAHint gives the new anchor an IAAnchorHint taken from the point.
 */
using UnityEngine;
using DataTransfer;

public class OvershootAnchorManager : SpawnManager {
    protected bool _showAttachHint;

    public override void InitializeHook()
    {
        base.InitializeHook();
        DataRouter.SubscribeTo(DataType.DogVision, OnDogVision);
    }

    void OnDogVision()
    {
        // Only anchors spawned while the flag is set show the area; anchors already spawned are
        // left as they are.
        if(DataRouter.GetData<float>(DataType.DogVision) > 0)
            _showAttachHint = true;
        else _showAttachHint = false;
    }

    protected override void UpdateHook()
    {
        Spawn();	
    }

    protected override void SpawnHook(GameObject spawn)
    {
        spawn.GetComponent<AnchorBehaviour>().Init();
        if (_showAttachHint)
            spawn.GetComponent<AnchorBehaviour>().ShowAttachArea();
    }

	protected override void SpawnHook(GameObject spawn, GameObject spawnPoint)
	{	
		// Any hint component left on the object is removed before a new one is added.
		Destroy(spawn.GetComponent<IAAnchorHint>());
		IAHint hint = spawnPoint.GetComponent<IAHint>();
		if (hint)
		{
			spawn.AddComponent< IAAnchorHint>(spawnPoint.GetComponent< IAAnchorHint>());	
		}
	}
	protected override void DespawnHook(GameObject spawnedObject)
    {
        if (spawnedObject.GetComponent<AnchorBehaviour>())        
            spawnedObject.GetComponent<AnchorBehaviour>().Dispose();
    }
}
