/*
 * Does no work on entry or exit and keeps returning itself from UpdateState.
 */
using UnityEngine;

public class PrecompleteState : LevelState {
	public PrecompleteState (GameManager gameManager) : base(gameManager) {
	}

	public override void Initialize () {
	}

	public override LevelState UpdateState (GameManager gameManager) {
		return _state;
	}

	protected override void Dispose ()
	{
	}
}
