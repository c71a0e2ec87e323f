// Stand-in for NGUI: UITweener and the Tween* components; a tween jumps to its end at once and reports finished on its next Update.
using System.Collections.Generic;
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
	public static UITweener current;

	public List<EventDelegate> onFinished = new List<EventDelegate>();
	public float tweenFactor;
	bool mForward = true;
	bool mPlaying;

	public void Play(bool forward)
	{
		current = this;
		mForward = forward;
		tweenFactor = forward ? 1f : 0f;
		mPlaying = true;
		enabled = true;
	}

	public void PlayForward()
	{
		Play(true);
	}

	public void PlayReverse()
	{
		Play(false);
	}

	public void ResetToBeginning()
	{
		tweenFactor = mForward ? 0f : 1f;
	}

	void Update()
	{
		if (!mPlaying) return;
		mPlaying = false;
		enabled = false;
		current = this;
		EventDelegate.Execute(onFinished);
	}
}

public class TweenAlpha : UITweener
{
}

public class TweenColor : UITweener
{
}

public class TweenHeight : UITweener
{
}

public class TweenScale : UITweener
{
}

public class TweenTransform : UITweener
{
}

public class TweenWidth : UITweener
{
}
