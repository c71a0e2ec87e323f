/*
 * Sends ReachLevelEnd as true on every entry by an object on the layer named by
 * PhysicalLayers.PLAYER.
 */
using UnityEngine;
using DataTransfer;

public class CompleteGate : MonoBehaviour, IDataSender {
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    private void OnTriggerEnter2D(Collider2D trigger){
        if(trigger.gameObject.layer == LayerMask.NameToLayer(PhysicalLayers.PLAYER)){
            DataRouter.SendData<bool>(DataType.ReachLevelEnd, true);
        }
    }
}
