using UnityEngine;
using DataTransfer;

public class PrimalHunterBehaviour : BonusBehaviour, IDataSender
{
	public float period = 5;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	protected override void AdditionalCollectBehaviour ()
	{
		DataRouter.SendData(DataType.PrimalHunterActivate, period);
	}
}
