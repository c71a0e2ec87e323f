/*
 * A click sends LevelRestart as true. OnClick is public, so Unity UI events can call it too.
 */
using UnityEngine;
using DataTransfer;

public class RestartButton : MonoBehaviour, IDataSender {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    public void OnClick(){
        DataRouter.SendData<bool>(DataType.LevelRestart, true);
    }
}
