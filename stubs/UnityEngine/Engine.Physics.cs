// Stand-in for the Unity engine: host-only hooks for physics and the camera (layer collision matrix, screen size).
using UnityEngine;

namespace UnityStandIn
{
	public static partial class Engine
	{
		// Unity's layer collision matrix; every layer pair collides by default.
		public static void SetLayerCollision(int layer1, int layer2, bool collide)
		{
			Physics2D.ignoreLayers[layer1, layer2] = !collide;
			Physics2D.ignoreLayers[layer2, layer1] = !collide;
		}

		// The screen's pixel size; the camera's aspect follows it (default 1280x720, 16:9).
		public static void SetScreen(int width, int height)
		{
			Camera.screenWidth = width;
			Camera.screenHeight = height;
		}
	}
}
