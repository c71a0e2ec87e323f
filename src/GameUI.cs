/*
 * Top-level game interface that switches screens in response to routed Pause and InterfaceSwitch
 * messages. It also opens the dashboard and the power-up selection and sets the level title and
 * bot indicator.
 */
using UnityEngine;
using DataTransfer;

public class GameUI : UIManager, IDataObserver 
{
	public Player player;

	public UILabel levelTitle;
	public ToggleButton botToggle;

	public DashboardUI dashboard;
	public PowerScreenUpUI powerUpSelection;
	public GameScreenUI gameScreen;

	// Use this for initialization
	void Start () 
	{	
		DataRouter.SubscribeTo(DataType.Pause, SwitchBetweenPause);
		DataRouter.SubscribeTo(DataType.InterfaceSwitch, SwitchInterface);
	}
	
	// Update is called once per frame
	void Update () 
	{	
	}

	void EnableProjectileAlert()
	{
	}

	void DisableProjectileAlert()
	{			
	}
	
	public void SetTitle(string title)
	{
		levelTitle.text = title;
	}

	/// <summary>
	/// Hides the UI by switching to GameScreenNoUI, or, when that screen is already shown, returns
	/// to the previous screen.
	/// </summary>
	public void SwitchInterface()
	{
		if(_currentScreenType != ToggleUIObjects.GameScreenNoUI)
		{
			ToggleScreen(ToggleUIObjects.GameScreenNoUI);
		}else
		{
			ToggleBackScreen();
		}
	}

	public void ShowDashBoard()
	{
		ToggleScreen(ToggleUIObjects.Dashboard);
		dashboard.Init();
	}
	
	void SwitchBetweenPause()
	{
		// The routed Pause flag picks the screen: true shows Pause, false returns to Game.
		if(DataRouter.GetData<bool>(DataType.Pause))
		{
			ToggleScreen(ToggleUIObjects.Pause);
		}
		else
		{
			ToggleScreen(ToggleUIObjects.Game);
		}
	}

	public void ShowPowerSelect()
	{
		gameScreen.ToggleScreen(ToggleUIObjects.PowerupSelectScreen);
		// The selection is given the player's transform before Init so it is set when Init runs.
		powerUpSelection.groupTarget = player.transform;
		powerUpSelection.Init();
	}

	public void ToggleBotIndicator(bool value)
	{
		botToggle.Toggle(value);
	}
}
