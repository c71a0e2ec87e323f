using UnityEngine;
using DataTransfer;

public class WorldResetButton : MonoBehaviour, IDataSender 
{
	// Use this for initialization
	void Start () 
	{	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void OnClick()
	{
		DataRouter.SendData(DataType.WorldReset, true);
	}
}
