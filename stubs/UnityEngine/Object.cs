// Stand-in for the Unity engine: Object with Unity-style null, Destroy, Instantiate and the scene searches.
using System.Collections.Generic;
using UnityStandIn;

namespace UnityEngine
{
	public class Object
	{
		internal bool destroyed;
		string _name;

		public virtual string name { get { return _name; } set { _name = value; } }

		internal static bool Alive(Object o) { return (object)o != null && !o.destroyed; }

		public static implicit operator bool(Object exists) { return Alive(exists); }

		public static bool operator ==(Object x, Object y)
		{
			bool ax = Alive(x), ay = Alive(y);
			if (!ax || !ay)
				return ax == ay;
			return ReferenceEquals(x, y);
		}
		public static bool operator !=(Object x, Object y) { return !(x == y); }

		public override string ToString() { return name + " (" + GetType().FullName + ")"; }

		public static void Destroy(Object obj) { Engine.QueueDestroy(obj); }

		public static T Instantiate<T>(T original) where T : Object { return (T)Engine.Clone(original, null); }

		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
		{
			return (T)Engine.Clone(original, t => { t.position = position; t.rotation = rotation; });
		}

		internal Object ShallowCopy() { return (Object)MemberwiseClone(); }

		public static void DontDestroyOnLoad(Object target) { Engine.KeepOnLoad(target); }

		public static T FindObjectOfType<T>() where T : Object
		{
			foreach (T t in Engine.Live<T>())
				return t;
			return null;
		}

		public static T[] FindObjectsOfType<T>() where T : Object { return new List<T>(Engine.Live<T>()).ToArray(); }
	}

	public class ScriptableObject : Object
	{
	}

	public class Texture : Object
	{
	}

	public class Texture2D : Texture
	{
		/// <summary>
		/// Width and height are dropped here, while Unity's Texture2D keeps them as its size.
		/// </summary>
		public Texture2D(int width, int height) { }
	}
}
