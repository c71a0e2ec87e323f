/*
 * Shows a hint by setting its text and playing the background tween forward; hiding plays it
 * backward and raises HintHideEvent when the tween finishes.
 */
using UnityEngine;

public class HintScreenUI : MonoBehaviour 
{
	public delegate void HintUIDelegate();

	public event HintUIDelegate HintHideEvent;

	public UILabel hintLabel;
	public UISprite background;

	public TweenHeight backgroundTween;

	public void Init()
	{
	}

	public void ShowHint(string text)
	{
		hintLabel.text = text;
		backgroundTween.Play(true);
	}

	public void HideHint()
	{
		backgroundTween.Play(false);

		EventDelegate.Add(backgroundTween.onFinished, OnHidden);
	}

	private void OnHidden()
	{
		// The callback removes itself, so each HideHint raises the event once.
		EventDelegate.Remove(backgroundTween.onFinished, OnHidden);

		if(HintHideEvent != null)
		{
			HintHideEvent();
		}
	}
}
