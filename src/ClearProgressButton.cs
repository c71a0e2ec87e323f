/*
 * An NGUI click sends ClearProgress as true through DataRouter, with no confirmation step.
 */
using UnityEngine;
using DataTransfer;

public class ClearProgressButton : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    private void OnClick()
    {
        DataRouter.SendData<bool>(DataType.ClearProgress, true);
    }
}
