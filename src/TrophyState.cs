/*
 * Does no work on entry, and on exit SwitchState runs only the empty Dispose; UpdateState keeps
 * returning itself.
 */
using UnityEngine;

public class TrophyState : LevelState {
	public TrophyState (GameManager gameManager) : base(gameManager) {
	}

	public override void Initialize () {

	}

	public override LevelState UpdateState (GameManager gameManager) {
		return _state;
	}

	public override void SwitchState() {
		base.SwitchState ();
	}

	protected override void Dispose ()
	{
	}
}
