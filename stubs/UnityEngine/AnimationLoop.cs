// Stand-in for the Unity engine: the animator update that the frame loop runs after Update, before LateUpdate.
using System.Collections.Generic;
using UnityStandIn;

namespace UnityEngine
{
	internal static class AnimationLoop
	{
		internal static void Update(float deltaTime)
		{
			foreach (var a in new List<Animator>(Engine.Live<Animator>()))
				if (a != null && a.isActiveAndEnabled) a.Advance(deltaTime);
		}
	}
}
