/*
 * On-screen input: buttons set virtual axes (SetAxis); buttons are read from the Input Manager
 * button of the same name.
 */
using System.Collections.Generic;
using UnityEngine;

public static class VirtualInput
{
	public enum Axis
	{
		Horizontal,
		Vertical
	}

	public enum Button
	{
		Jump
	}

	static readonly Dictionary<Axis, float> _axes = new Dictionary<Axis, float>();

	public static void SetAxis(Axis axis, float value)
	{
		_axes[axis] = value;
	}

	public static bool GetButton(Button button)
	{
		return Input.GetButton(button.ToString());
	}
}
