/*
 * Base of the level state machine: UpdateState returns _state, which starts as the state itself
 * and is replaced on handoff.
 */
using UnityEngine;

public abstract class LevelState {
	protected LevelState _state;
	protected GameManager _gameManager;
	public abstract void      Initialize();
	public abstract  LevelState     UpdateState(GameManager gameManager);
	protected abstract   void           Dispose();

	public LevelState (GameManager gameManager) {
		_state = this;
		_gameManager = gameManager;
	}

	public virtual void SwitchState() {
		Dispose ();
	}

	protected void StopTime(bool value)	{
		// Passing true gives timeScale 0, and passing false gives 1.
		Time.timeScale = System.Convert.ToInt32 (!value);
	}
}
