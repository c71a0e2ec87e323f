using UnityEngine;
using DataTransfer;

public class TreasureHunterBehaviour : BonusBehaviour, IDataSender
{
		public float period = 10;

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

		protected override void AdditionalCollectBehaviour ()
		{
				DataRouter.SendData(DataType.TreasureHunterActivate, period);
		}
}
