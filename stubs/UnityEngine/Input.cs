// Stand-in for the Unity engine: Time with a fixed step, and Input that the host presses and releases.
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Time
	{
		public static float deltaTime { get; internal set; }
		public static float unscaledTime { get; internal set; }
		public static float time { get; internal set; }
		public static float timeSinceLevelLoad { get; internal set; }
		public static int frameCount { get; internal set; }
		public static float fixedDeltaTime { get; set; } = 0.02f;
		public static float timeScale { get; set; } = 1f;

		internal static void Reset()
		{
			deltaTime = unscaledTime = time = timeSinceLevelLoad = 0f;
			frameCount = 0;
			fixedDeltaTime = 0.02f;
			timeScale = 1f;
		}
	}

	public enum KeyCode
	{
		Return = 13,
		Escape = 27,
		Space = 32,
		A = 97, B, C, D,
		G = 103, H,
		M = 109,
		P = 112,
		S = 115, T,
		RightArrow = 275,
		LeftArrow = 276,
		LeftShift = 304,
		Mouse0 = 323
	}

	public static class Input
	{
		static readonly HashSet<KeyCode> held = new HashSet<KeyCode>();
		static readonly HashSet<KeyCode> pressed = new HashSet<KeyCode>(), released = new HashSet<KeyCode>();
		static readonly HashSet<KeyCode> down = new HashSet<KeyCode>(), up = new HashSet<KeyCode>();

		public static bool GetKey(KeyCode key) { return held.Contains(key); }
		public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }
		public static bool GetKeyUp(KeyCode key) { return up.Contains(key); }
		public static bool GetMouseButton(int button) { return GetKey(KeyCode.Mouse0 + button); }
		public static bool GetMouseButtonDown(int button) { return GetKeyDown(KeyCode.Mouse0 + button); }

		// the Input Manager's default "Jump" button is the space bar
		public static bool GetButton(string buttonName) { return buttonName == "Jump" && GetKey(KeyCode.Space); }

		/// <summary>
		/// Horizontal jumps straight to -1, 0 or 1 here, and opposite keys cancel out, while
		/// Unity's GetAxis eases toward the new value over several frames. Every other axis,
		/// Vertical included, gives 0 here.
		/// </summary>
		public static float GetAxis(string axisName)
		{
			if (axisName == "Horizontal")
				return (GetKey(KeyCode.RightArrow) || GetKey(KeyCode.D) ? 1f : 0f) - (GetKey(KeyCode.LeftArrow) || GetKey(KeyCode.A) ? 1f : 0f);
			return 0f;
		}

		internal static void Press(KeyCode key)
		{
			if (held.Add(key))
				pressed.Add(key);
		}

		internal static void Release(KeyCode key)
		{
			if (held.Remove(key))
				released.Add(key);
		}

		// a press or release shows in GetKeyDown/GetKeyUp for exactly the next frame
		internal static void BeginFrame()
		{
			down.Clear();
			up.Clear();
			down.UnionWith(pressed);
			up.UnionWith(released);
			pressed.Clear();
			released.Clear();
		}

		internal static void Reset()
		{
			held.Clear();
			pressed.Clear();
			released.Clear();
			down.Clear();
			up.Clear();
		}
	}
}
