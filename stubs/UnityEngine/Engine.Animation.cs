// Stand-in for the Unity engine: host-only hooks for animator controller data and the absent art and sound assets.
using UnityEngine;

namespace UnityStandIn
{
	public static partial class Engine
	{
		// A state entered when the trigger or bool named stateName is set (or that float turns non-zero), or, named "!" + a bool, when that bool
		// is cleared; it plays for length seconds, then returns to idle.
		public static void AnimatorState(Animator animator, string stateName, float length, params StateMachineBehaviour[] behaviours)
		{
			animator.ownStates = true;
			animator.states.Add(new Animator.State { name = stateName, length = length, behaviours = behaviours });
		}

		// The animator's layers after "Base Layer" (index 0), in order.
		public static void AnimatorLayers(Animator animator, params string[] layerNames)
		{
			animator.layers.AddRange(layerNames);
		}

		// The state the animator plays now ("Idle" between states).
		public static string AnimatorStateName(Animator animator)
		{
			return animator.GetCurrentAnimatorStateInfo(0).Name;
		}

		public static AudioClip NewAudioClip(string name, float length)
		{
			return new AudioClip { name = name, length = length };
		}

		// The unscaled size of a renderer's absent art, which its bounds report.
		public static void RendererSize(Renderer renderer, Vector2 size)
		{
			renderer.size = size;
		}
	}
}
