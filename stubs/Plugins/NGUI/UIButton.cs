// Stand-in for NGUI: EventDelegate, UIButton and UIToggle; NGUIHost.Click drives them as NGUI's camera would.
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

// Kept as target and method name, as NGUI serialises it, so that a copied object's delegates call the copy.
[System.Serializable]
public class EventDelegate
{
	public delegate void Callback();

	public MonoBehaviour target;
	public string methodName;
	[System.NonSerialized] Callback mCallback;

	public EventDelegate(Callback call)
	{
		mCallback = call;
		target = call.Target as MonoBehaviour;
		methodName = call.Method.Name;
	}

	bool Matches(Callback call)
	{
		return mCallback == call || (target != null && (object)call.Target == target && call.Method.Name == methodName);
	}

	public void Execute()
	{
		for (System.Type t = target != null ? target.GetType() : null; mCallback == null && t != null; t = t.BaseType)
		{
			MethodInfo m = t.GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, System.Type.EmptyTypes, null);
			if (m != null) mCallback = (Callback)System.Delegate.CreateDelegate(typeof(Callback), target, m);
		}
		if (mCallback != null) mCallback();
	}

	public static EventDelegate Add(List<EventDelegate> list, Callback callback)
	{
		foreach (EventDelegate d in list)
			if (d.Matches(callback)) return d;
		EventDelegate del = new EventDelegate(callback);
		list.Add(del);
		return del;
	}

	public static bool Remove(List<EventDelegate> list, Callback callback)
	{
		return list.RemoveAll(d => d.Matches(callback)) > 0;
	}

	public static void Execute(List<EventDelegate> list)
	{
		foreach (EventDelegate d in list.ToArray()) d.Execute();
	}
}

public class UIButton : MonoBehaviour
{
	public static UIButton current;

	public List<EventDelegate> onClick = new List<EventDelegate>();
	public Color defaultColor = Color.white;
	/// <summary>
	/// Only stored in this stub; NGUI's UIButton swaps to this sprite while pressed.
	/// </summary>
	public string pressedSprite;
	bool mIsEnabled = true;
	bool mInit;
	string mNormalSprite;

	public bool isEnabled
	{
		get { return mIsEnabled; }
		set
		{
			// In this stub only the collider follows; NGUI's UIButton also updates its visual
			// state.
			mIsEnabled = value;
			Collider col = GetComponent<Collider>();
			if (col != null) col.enabled = value;
		}
	}

	// Until set, the normal sprite is the one the button's own UISprite shows.
	public string normalSprite
	{
		get
		{
			if (!mInit)
			{
				mInit = true;
				UISprite sprite = GetComponent<UISprite>();
				if (sprite != null) mNormalSprite = sprite.spriteName;
			}
			return mNormalSprite;
		}
		set
		{
			mInit = true;
			mNormalSprite = value;
		}
	}
}

public class UIToggle : MonoBehaviour
{
	public static UIToggle current;

	/// <summary>
	/// A plain field in this stub: setting it runs no onChange delegates and updates no visuals,
	/// unlike NGUI's UIToggle.
	/// </summary>
	public bool value;
}
