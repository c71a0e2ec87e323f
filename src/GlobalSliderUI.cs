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
			sliderToggle.Toggle(!_toggled);
			backgroundTween.Play(value);
		}	
	}

	#endregion

	// Update is called once per frame
	void Update () 
	{	
	}

	public static Bounds GetContentRectBounds (UIRect content, UIPanel uiPanel)
	{
		Matrix4x4 m = uiPanel.transform.worldToLocalMatrix;
		Vector3[] v = content.worldCorners;

		for (int j = 0; j < 4; ++j)
		{
			v[j] = m.MultiplyPoint3x4(v[j]);
		}

		Bounds b = new Bounds(v[0], Vector3.zero);
		for (int j = 1; j < 4; ++j) b.Encapsulate(v[j]);

		return b;
	}
}
