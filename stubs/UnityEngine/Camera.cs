// Stand-in for the Unity engine: Camera, an orthographic projection along z (rotation ignored).
using System.Collections.Generic;
using UnityStandIn;

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		/// <summary>
		/// A fixed screen size, where Unity reports the real display.
		/// </summary>
		internal static int screenWidth = 1280, screenHeight = 720;

		public float orthographicSize { get; set; } = 5f;
		public Rect rect { get; set; } = new Rect(0f, 0f, 1f, 1f);
		public int cullingMask { get; set; } = -1;
		public int pixelWidth { get { return Mathf.RoundToInt(screenWidth * rect.width); } }
		public int pixelHeight { get { return Mathf.RoundToInt(screenHeight * rect.height); } }
		public float aspect { get { return screenWidth * rect.width / (screenHeight * rect.height); } }

		public static Camera[] allCameras
		{
			get { return new List<Camera>(Engine.Live<Camera>()).FindAll(c => c.enabled).ToArray(); }
		}

		// The enabled camera tagged MainCamera, else the first enabled camera.
		public static Camera main
		{
			get
			{
				// Without a MainCamera-tagged camera this falls back to the first enabled one;
				// Unity's Camera.main gives null then.
				Camera[] all = allCameras;
				foreach (var c in all)
					if (c.gameObject.tag == "MainCamera") return c;
				return all.Length > 0 ? all[0] : null;
			}
		}

		public Vector3 ViewportToWorldPoint(Vector3 position)
		{
			Vector3 c = transform.position;
			return new Vector3(c.x + (position.x - 0.5f) * 2f * orthographicSize * aspect, c.y + (position.y - 0.5f) * 2f * orthographicSize, c.z + position.z);
		}

		public Vector3 WorldToViewportPoint(Vector3 position)
		{
			Vector3 c = transform.position;
			return new Vector3((position.x - c.x) / (2f * orthographicSize * aspect) + 0.5f, (position.y - c.y) / (2f * orthographicSize) + 0.5f, position.z - c.z);
		}

		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 v = WorldToViewportPoint(position);
			return new Vector3(v.x * pixelWidth, v.y * pixelHeight, v.z);
		}
	}
}
