/*
 * Prepares a campaign run. With no temporary power-up equipped it shows power selection and waits;
 * otherwise it reuses the equipped one at once. Both paths end in MainPowerInitialize, which fills
 * the trait slots, disposes and hands off to CampaignRunState, while a purchase request hands off
 * to PowerPurchaseState instead. While selection is open, UpdateState broadcasts the player
 * position on every call.
 */
using DataTransfer;
using System.Collections.Generic;
using UnityEngine;

public class PowerSelectState : LevelState, IDataObserver {

	Player _player;
	CameraBehaviour _cameraBehaviour;

	public PowerSelectState (Player player, GameManager gameManager) : base(gameManager) {
		_player = player;
		_gameManager.ui.player = _player;
		_gameManager.powerUpManager.Init ();
		_gameManager.ui.ToggleScreen (ToggleUIObjects.Game);
		GameRoot.Hint.Show ();
		_state = this;
		// This runs last in the constructor, so on the reinitialize path the state has already
		// handed off to CampaignRunState when construction returns; Initialize is empty.
		CheckEquippedGood ();
	}

	void CheckEquippedGood () {
		string equippedGoodId = GameRoot.Grow.Instance.GetTemporaryEquippedGoodID ();
		if (!GameRoot.Grow.Instance.IsGoodExist(equippedGoodId)) {
			_cameraBehaviour = Camera.main.GetComponent<CameraBehaviour> ();
			_cameraBehaviour.SetTarget = _player.transform;
			DataRouter.SubscribeTo (DataType.PowerSelected, PowerSelected);
			DataRouter.SubscribeTo (DataType.PlayerInterract, PowerInitialize);
			DataRouter.SubscribeTo (DataType.PowerInitialized, PowerInitialize);
			DataRouter.SubscribeTo (DataType.PurchaseStart, OnStartPurchase);
			_gameManager.ui.powerUpSelection.groupTarget = _player.transform;
			_gameManager.ui.ShowPowerSelect();
		} else {
			PowerReinitialize ();
		}
	}

	void OnStartPurchase () {
		Dispose ();
		// The string payload of the purchase event is passed on to the purchase state.
		_state = new PowerPurchaseState (_gameManager, DataRouter.GetData<string>(DataType.PurchaseStart));
		_state.Initialize ();
	}

	void PowerSelected () {
		// After a power is picked, a plain interaction no longer confirms; from then on only
		// PowerInitialized starts the run.
		DataRouter.UnsubscribeFrom (DataType.PlayerInterract, PowerInitialize);
	}

	// select power
	void PowerInitialize ()	{
		string selectedPowerId = GameRoot.Grow.Instance.GetTemporaryEquippedGoodID ();
		_gameManager.powerUpManager.SelectPower (selectedPowerId, SlotType.Main);
		MainPowerInitialize (false);
	}

	void PowerReinitialize () {
		
		string selectedPowerId = GameRoot.Grow.Instance.GetTemporaryEquippedGoodID ();
		// The already-equipped power fills the main slot through SelectFreePower, and startRun
		// true goes on to CampaignRunState.
		_gameManager.powerUpManager.SelectFreePower (selectedPowerId, SlotType.Main);
		MainPowerInitialize (true);
	}

	void MainPowerInitialize (bool startRun) {
		_gameManager.ui.gameScreen.ToggleScreen (ToggleUIObjects.PowerUpsList);
		_gameManager.powerUpManager.SelectPower (_player.trait, SlotType.Trait);
		_gameManager.powerUpManager.SelectPower (_player.secondaryTrait, SlotType.TraitSecondary);
		// Dispose also sets timeScale to 1 and the camera size to 5, on both paths.
		Dispose ();
		_state = new CampaignRunState( _gameManager, startRun);
		_state.Initialize ();
	}

	public DataType StringToEnum (string name) {
		return (DataType)System.Enum.Parse (typeof(DataType), name);
	}

	public override void Initialize () {

	}

	public override void SwitchState() {
		base.SwitchState ();
	}

	public override LevelState UpdateState (GameManager gameManager) {
		DataRouter.SendData<Vector3> (DataType.CharacterPositionAnswer, _player.transform.position);
		return _state;
	}

	void SendAnalytics (string powerName) {
		AnalyticsManager.SendEvent (DataType.PowerSelected.ToString(), 
			new Dictionary<string, object>() {
				{ Prefs.POWER_ID, powerName}
			});
	}

	protected override void Dispose () {
		StopTime (false);
		DataRouter.UnsubscribeFrom (DataType.PowerSelected, PowerSelected);
		DataRouter.UnsubscribeFrom (DataType.PlayerInterract, PowerInitialize);
		DataRouter.UnsubscribeFrom (DataType.PowerInitialized, PowerInitialize);
		DataRouter.UnsubscribeFrom (DataType.PurchaseStart, OnStartPurchase);
		Camera.main.orthographicSize = 5.0f;
	}
}
