// Stand-in for HOTween: a tween sets its end values at once and calls OnComplete once its time (duration × loops) has run.
using System;
using System.Collections.Generic;
using System.Reflection;
using Holoville.HOTween.Core;
using UnityEngine;

namespace Holoville.HOTween.Core
{
	public class TweenDelegate
	{
		public delegate void TweenCallback();
	}
}

namespace Holoville.HOTween
{
	public enum EaseType { EaseInOutBounce, EaseInOutElastic }

	public enum LoopType { Yoyo }

	public class HOTweenComponent : MonoBehaviour
	{
	}

	public class TweenParms
	{
		internal readonly List<KeyValuePair<string, object>> props = new List<KeyValuePair<string, object>>();
		internal int loops = 1;
		internal LoopType loopType;
		internal TweenDelegate.TweenCallback onComplete;

		public TweenParms Prop(string propName, object endVal)
		{
			props.Add(new KeyValuePair<string, object>(propName, endVal));
			return this;
		}

		/// <summary>
		/// Ignored in this stub; HOTween applies the easing curve.
		/// </summary>
		public TweenParms Ease(EaseType easeType)
		{
			return this;
		}

		public TweenParms Loops(int loops, LoopType loopType)
		{
			this.loops = loops;
			this.loopType = loopType;
			return this;
		}

		public TweenParms OnComplete(TweenDelegate.TweenCallback function)
		{
			onComplete = function;
			return this;
		}
	}

	public class Tweener
	{
		internal object target;
		internal float duration;
		internal float elapsed;
		internal TweenDelegate.TweenCallback onComplete;

		/// <summary>
		/// In this stub this only restarts the timer, since the end values were already set by To;
		/// HOTween rewinds the target to its start values and plays again.
		/// </summary>
		public void Restart(bool skipDelay)
		{
			elapsed = 0;
			if (!HOTween.tweens.Contains(this))
				HOTween.tweens.Add(this);
		}
	}

	public static class HOTween
	{
		internal static readonly List<Tweener> tweens = new List<Tweener>();
		static Runner runner;

		public static void Init()
		{
			if (runner != null)
				return;
			GameObject go = new GameObject("HOTween");
			UnityEngine.Object.DontDestroyOnLoad(go);
			runner = go.AddComponent<Runner>();
		}

		public static Tweener To(object target, float duration, TweenParms parms)
		{
			Init();
			// A yoyo of an even number of loops ends where it started.
			if (parms.loopType != LoopType.Yoyo || parms.loops % 2 != 0)
			{
				foreach (KeyValuePair<string, object> p in parms.props)
					SetValue(target, p.Key, p.Value);
			}
			// With 3 loops of 2 seconds, OnComplete fires after 6 seconds; loops below 1 count as
			// 1.
			Tweener tweener = new Tweener { target = target, duration = duration * Math.Max(1, parms.loops), onComplete = parms.onComplete };
			tweens.Add(tweener);
			return tweener;
		}

		public static int Kill(object target)
		{
			return tweens.RemoveAll(t => t.target == target);
		}

		static void SetValue(object target, string name, object value)
		{
			Type type = target.GetType();
			PropertyInfo property = type.GetProperty(name, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
			if (property != null)
			{
				property.SetValue(target, Convert(value, property.PropertyType));
				return;
			}
			FieldInfo field = type.GetField(name, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
			field.SetValue(target, Convert(value, field.FieldType));
		}

		static object Convert(object value, Type type)
		{
			return type.IsInstanceOfType(value) ? value : System.Convert.ChangeType(value, type);
		}

		internal static void Step(float deltaTime)
		{
			foreach (Tweener t in tweens.ToArray())
			{
				if (!tweens.Contains(t))
					continue;
				UnityEngine.Object unityTarget = t.target as UnityEngine.Object;
				if (!ReferenceEquals(unityTarget, null) && unityTarget == null)
				{
					tweens.Remove(t);
					continue;
				}
				t.elapsed += deltaTime;
				if (t.elapsed < t.duration)
					continue;
				tweens.Remove(t);
				if (t.onComplete != null)
					t.onComplete();
			}
		}

		internal class Runner : MonoBehaviour
		{
			void Update()
			{
				Step(Time.deltaTime);
			}
		}
	}
}
