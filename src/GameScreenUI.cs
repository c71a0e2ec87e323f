/*
 * Shows the confirmation pop-up and turns its answer into a routed PurchaseAccepted or
 * PurchaseDeclined message.
 */
using UnityEngine;
using DataTransfer;

public class GameScreenUI : UIManager 
{
	public ConfirmationPopUp popUp;
	
	public UISprite pauseButton;

	public void ShowConfirmationPopUp()
	{
		// Handlers are attached on each show and both are detached by whichever answer comes
		// first.
		ToggleScreen(ToggleUIObjects.ConfirmationScreen);
		popUp.ConfirmEvent  += OnConfirm;
		popUp.DeclineEvent += OnDecline;
	}

	void OnConfirm(ConfirmationPopUp sender)
	{
		DataRouter.SendData(DataType.PurchaseAccepted, true);

		// Detaching both handlers here keeps the next show from adding a second copy of each.
		popUp.ConfirmEvent  -= OnConfirm;
		popUp.DeclineEvent -= OnDecline;
	}

	void OnDecline(ConfirmationPopUp sender)
	{
		DataRouter.SendData(DataType.PurchaseDeclined, true);
		
		popUp.ConfirmEvent  -= OnConfirm;
		popUp.DeclineEvent -= OnDecline;
	}

	public void SwitchPauseButton(bool value){
		pauseButton.gameObject.SetActive(value);
	}
}
