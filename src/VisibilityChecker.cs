/*
 * Forwards Unity's renderer visibility callbacks to two public delegate fields that other scripts
 * assign; when a field is unassigned, its callback is ignored.
 */
using UnityEngine;

public class VisibilityChecker : MonoBehaviour {
	public delegate void OnRenderVisible();
	public delegate void OnRenderNotVisible();

	public OnRenderNotVisible OnRenderNotVisibleEvent;
	public OnRenderVisible OnRenderVisibleEvent;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void OnBecameInvisible()
	{
		// Copied to a local so the delegate can't change between the check and the call.
		var notVisible = OnRenderNotVisibleEvent;
		if (notVisible != null)
		{
			notVisible();
		}
	}

	void OnBecameVisible()
	{
		var visible = OnRenderVisibleEvent;
		if (visible != null)
		{
			visible();
		}
	}
}
