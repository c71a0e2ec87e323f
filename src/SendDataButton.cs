/*
 * Generic button: a click sends true under whichever dataType is set in the Inspector.
 */
using UnityEngine;
using DataTransfer;

public class SendDataButton : MonoBehaviour {
    public DataType dataType;

    // Use this for initialization
    void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    public void OnClick(){
        DataRouter.SendData<bool>(dataType, true);
    }
}
