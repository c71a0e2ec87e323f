// Stand-in for NGUI: the NGUITools helpers and NGUIDebug that the project calls.
using UnityEngine;

public static class NGUITools
{
	public static Camera FindCameraForLayer(int layer)
	{
		int mask = 1 << layer;
		Camera main = Camera.main;
		if (main != null && (main.cullingMask & mask) != 0) return main;
		foreach (Camera cam in Camera.allCameras)
			if ((cam.cullingMask & mask) != 0) return cam;
		return null;
	}

	public static GameObject AddChild(GameObject parent, GameObject prefab)
	{
		GameObject go = Object.Instantiate(prefab);
		if (go != null && parent != null)
		{
			Transform t = go.transform;
			t.parent = parent.transform;
			t.localPosition = Vector3.zero;
			t.localRotation = Quaternion.identity;
			t.localScale = Vector3.one;
			go.layer = parent.layer;
		}
		return go;
	}

	public static int RandomRange(int min, int max)
	{
		return Random.Range(min, max + 1);
	}
}

public static class NGUIDebug
{
	/// <summary>
	/// Writes to the console only; NGUI's NGUIDebug also shows the lines on screen.
	/// </summary>
	public static void Log(params object[] objs)
	{
		Debug.Log(string.Join(", ", objs));
	}
}
