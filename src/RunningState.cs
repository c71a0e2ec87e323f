/*
 * Shared base for running level states. Construction points _state at the state itself, fetches
 * the main camera's behaviour and subscribes the grid and pause handlers. Dispose removes those
 * handlers.
 */
using System;
using UnityEngine;
using DataTransfer;

public abstract class RunningState : LevelState
{
	protected CameraBehaviour _cameraBehaviour;

	public RunningState(GameManager gameManager) : base(gameManager)
	{
		_state = this;
		_cameraBehaviour = Camera.main.GetComponent<CameraBehaviour>();
		_cameraBehaviour.ignoreOffset = false;
		DataRouter.SubscribeTo(DataType.GridSwitch, SwitchGrid);
		DataRouter.SubscribeTo(DataType.Pause, OnPause);
	}

	protected void SwitchGrid()
	{
		_gameManager.gridHUD.SwitchGrid();

		// A timeScale of 1 converts to 1 and then true, so StopTime gets true and an empty screen
		// is shown. A timeScale of 0 gives false and brings back the game screen. Convert.ToInt32
		// rounds, so a timeScale of 0.4 counts as false.
		bool gridOpened = Convert.ToBoolean(Convert.ToInt32(Time.timeScale));

		StopTime (gridOpened);

		if (gridOpened)
		{
			_gameManager.ui.ToggleScreen(ToggleUIObjects.Empty);
		}
		else
		{
			_gameManager.ui.ToggleScreen(ToggleUIObjects.Game);
		}
	}

	protected virtual void OnPause()
	{
		StopTime(DataRouter.GetData<bool>(DataType.Pause));
	}

	public override LevelState UpdateState(GameManager gameManager)
	{
		return _state;
	}

	protected override void Dispose()
	{
		DataRouter.UnsubscribeFrom(DataType.Pause, OnPause);
		DataRouter.UnsubscribeFrom(DataType.GridSwitch, SwitchGrid);
	}
}
