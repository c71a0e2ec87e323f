/*
 * Shows the balance of one power-up type. On enable it subscribes to RespondPowerUpCount, then
 * routes a RequestPowerUpCount carrying the type's name; the first response stores the balance and
 * unsubscribes, and Update writes it to the label every frame.
 */
using UnityEngine;
using DataTransfer;

public class PowerUpBalanceLabel : MonoBehaviour 
{
	public DataType powerType;

	private UILabel label;
	int _balance;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {

		GetComponent<UILabel>().text = "" + _balance;
	}

	void OnPowerUpRespond()
	{
		_balance = DataRouter.GetData<int>(DataType.RespondPowerUpCount);
		DataRouter.UnsubscribeFrom(DataType.RespondPowerUpCount, OnPowerUpRespond);
	}

	void OnEnable()
	{
		// Subscribing before the request means a reply delivered during SendData is still caught.
		DataRouter.SubscribeTo(DataType.RespondPowerUpCount, OnPowerUpRespond);
		DataRouter.SendData(DataType.RequestPowerUpCount, powerType.ToString());
	}

	void OnDisable()
	{
		DataRouter.UnsubscribeFrom(DataType.RespondPowerUpCount, OnPowerUpRespond);
	}
}
