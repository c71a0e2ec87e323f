/*
 * Sets up a debug overlay on Awake that survives scene loads, self-destructs when silent,
 * optionally adds an HUDFPS component and clears its label; the Log methods discard their input.
 */
using UnityEngine;
using System.Collections;
using Holoville.HOTween;

[RequireComponent(typeof(UIRoot))]
public class DebugHUD : MonoBehaviour
{
	///////////////////////////////////////////////////////////////////////////
	// Texts
	public UILabel _output;

	///////////////////////////////////////////////////////////////////////////
	// Instance
	private static DebugHUD _instance;
	private Hashtable _debugCategories;

	///////////////////////////////////////////////////////////////////////////
	// Deactivate
	public bool silent = false;

	public bool showFps = true;

	///////////////////////////////////////////////////////////////////////////
	// Methods

	private void Awake()
	{
		DontDestroyOnLoad(gameObject);

		// Forbidden if dev is silent
		if (silent)
		{
			// The return skips registering _instance, so a silent HUD never becomes the instance.
			Destroy(gameObject);
			return;
		}

		// FPS
		if (showFps)
			gameObject.AddComponent(typeof(HUDFPS));

		// Instance
		_instance = this;

		_debugCategories = new Hashtable();

		if (_output == null)
		{
			Debug.LogError("DebugHUD > GuiText component not found");
			// _instance is already set here, so it refers to this deactivated object.
			gameObject.SetActive(false);
			return;
		}

		_output.text = string.Empty;
	}

	/// <summary>
	/// Empty body, so any text passed is ignored.
	/// </summary>
	public static void Log(string text)
	{
	}

	public static void Log(string category, string text)
	{
	}

}
