/*
 * Opens and closes a slider panel. Switch acts only when the requested state differs from the
 * stored one; it updates the toggle button and plays the background width tween forward to open
 * and backward to close.
 */
using UnityEngine;
using DataTransfer;

public class GlobalSliderUI : MonoBehaviour
{
	public ToggleButton sliderToggle;
	public TweenWidth backgroundTween;

	bool _toggled;

	#region Initialization

	public void Init()
	{
		_toggled = false;
	}

	public void SimpleSwitch()
	{
		Switch(!_toggled);
	}

	public void Switch(bool value)
	{
		if(_toggled != value)
		{
			_toggled = value;
			// The toggle is given the inverse of the open state.
			sliderToggle.Toggle(!_toggled);
			backgroundTween.Play(value);
		}	
	}

	#endregion

	// Update is called once per frame
	void Update () 
	{	
	}

	/// <summary>
	/// Converts the four world corners of the rect into the panel's local space and grows a
	/// zero-size box from the first corner to enclose the other three.
	/// </summary>
	public static Bounds GetContentRectBounds (UIRect content, UIPanel uiPanel)
	{
		Matrix4x4 worldToPanel = uiPanel.transform.worldToLocalMatrix;
		Vector3[] corners = content.worldCorners;

		for (int j = 0; j < 4; ++j)
		{
			corners[j] = worldToPanel.MultiplyPoint3x4(corners[j]);
		}

		Bounds bounds = new Bounds(corners[0], Vector3.zero);
		for (int j = 1; j < 4; ++j) bounds.Encapsulate(corners[j]);

		return bounds;
	}
}
