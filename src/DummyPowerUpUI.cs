/*
 * PowerUpUI variant that ignores button, counter, progress and timer updates through empty
 * overrides; only HideCounters and the three Select methods pass through to the base class.
 */
using UnityEngine;

public class DummyPowerUpUI : PowerUpUI {

	public override void ActivateButton()
	{
	}

	public override void DeactivateButton()
	{
	}

	public override void HideCounters()
	{
		base.HideCounters();
	}

	public override void SelectFocus()
	{
		base.SelectFocus();
	}

	public override void SelectHunt()
	{
		base.SelectHunt();
	}

	public override void SelectTreasure()
	{
		base.SelectTreasure();
	}

	public override void SetChargeLeft(int value)
	{
	}

	public override void SetCooldownLeft(float value)
	{
	}

	public override void SetDurationLeft(float value)
	{
	}

	public override void SetProgress(float value)
	{
	}

	public override void ShowCounters()
	{
	}

	public override void StandByButton()
	{
	}
}
