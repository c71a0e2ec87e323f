/*
 * Bot hint for an anchor: the bot hooks it only when the angle between "down from the anchor" and
 * "anchor to player" lies in [minAttachAngle, maxAttachAngle], and lets go at detachAngle.
 * Disable makes the bot ignore a spent anchor until RestoreState brings back the stored setting.
 */
using UnityEngine;

public class IAAnchorHint : IAHint
{
	public float minAttachAngle;
	public float maxAttachAngle;
	public float detachAngle;
	bool _storedIgnore;

	void Awake()
	{
		StoreState();
	}

	public void StoreState()
	{
		_storedIgnore = ignore;
	}

	public void RestoreState()
	{
		ignore = _storedIgnore;
	}

	public void Disable()
	{
		ignore = true;
	}
}
