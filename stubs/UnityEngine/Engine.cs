// Stand-in for the Unity engine: the player loop, object lifecycle, messages, coroutines, cloning, renderer visibility, and the host-only harness.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace UnityStandIn
{
	public static partial class Engine
	{
		internal sealed class SceneData
		{
			internal int buildIndex = -1;
			internal string name;
			internal Action build;
			internal bool loaded;
		}

		public static float FrameTime = 1f / 60f;
		public static readonly List<Exception> Exceptions = new List<Exception>();

		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<SceneData> scenes = new List<SceneData>();
		internal static SceneData active;
		static readonly SceneData prefabScene = new SceneData { name = "Prefabs" };
		static readonly SceneData keptScene = new SceneData { name = "DontDestroyOnLoad", loaded = true };
		static readonly Dictionary<int, SceneData> registry = new Dictionary<int, SceneData>();
		static readonly List<KeyValuePair<SceneData, bool>> pendingLoads = new List<KeyValuePair<SceneData, bool>>();
		static SceneData building;
		static int prefabDepth;
		static readonly List<MonoBehaviour> starts = new List<MonoBehaviour>();
		static readonly List<UnityEngine.Coroutine> coroutines = new List<UnityEngine.Coroutine>();
		static readonly List<UnityEngine.Object> destroyQueue = new List<UnityEngine.Object>();
		static double accumulator;

		// ---- host harness ----

		public static void Reset()
		{
			foreach (GameObject go in objects)
			{
				go.destroyed = true;
				foreach (Component c in go.components)
					c.destroyed = true;
			}
			objects.Clear();
			scenes.Clear();
			pendingLoads.Clear();
			active = null;
			building = null;
			prefabDepth = 0;
			starts.Clear();
			coroutines.Clear();
			destroyQueue.Clear();
			seen.Clear();
			accumulator = 0;
			Exceptions.Clear();
			Time.Reset();
			UnityEngine.Input.Reset();
			PlayerPrefs.Load();
			UnityEngine.Random.Reset();
			PhysicsLoop.Reset();
		}

		public static void RegisterScene(int buildIndex, string name, Action build)
		{
			registry[buildIndex] = new SceneData { buildIndex = buildIndex, name = name, build = build };
		}

		public static void KeyDown(KeyCode key) { UnityEngine.Input.Press(key); }
		public static void KeyUp(KeyCode key) { UnityEngine.Input.Release(key); }

		// a template kept out of every scene: no lifecycle, not found, survives loads; parent children to it before adding components
		public static GameObject Prefab(string name)
		{
			prefabDepth++;
			try { return new GameObject(name); }
			finally { prefabDepth--; }
		}

		public static GameObject Find(string name)
		{
			foreach (GameObject go in objects)
				if (go.Live && go.name == name)
					return go;
			return null;
		}

		public static void Run(float seconds)
		{
			int n = (int)Math.Ceiling(seconds / FrameTime - 1e-4);
			for (int i = 0; i < n; i++)
				Frame();
		}

		public static void Frame()
		{
			float dt = FrameTime * Time.timeScale;
			Time.frameCount++;
			Time.time += dt;
			Time.timeSinceLevelLoad += dt;
			// Unscaled time moves by the fixed FrameTime each frame, not by the real clock as in
			// Unity.
			Time.unscaledTime += FrameTime;
			Time.deltaTime = dt;
			UnityEngine.Input.BeginFrame();
			LoadPendingScenes();
			RunStarts();
			accumulator += dt;
			// The number of fixed steps in one frame has no cap here, unlike Unity, which limits
			// the catch-up by Time.maximumDeltaTime.
			while (Time.timeScale > 0f && accumulator >= Time.fixedDeltaTime - 1e-6)
			{
				accumulator -= Time.fixedDeltaTime;
				Time.deltaTime = Time.fixedDeltaTime;
				ForEach("FixedUpdate");
				PhysicsLoop.Step(Time.fixedDeltaTime);
			}
			Time.deltaTime = dt;
			RunStarts();
			ForEach("Update");
			RunCoroutines(false);
			AnimationLoop.Update(Time.deltaTime);
			ForEach("LateUpdate");
			Render();
			RunCoroutines(true);
			while (destroyQueue.Count > 0)
			{
				UnityEngine.Object[] batch = destroyQueue.ToArray();
				destroyQueue.Clear();
				foreach (UnityEngine.Object o in batch)
					DestroyNow(o);
			}
		}

		// What rendering tells the scripts: OnBecameVisible/OnBecameInvisible when an enabled renderer's bounds enter or leave
		// the main camera's view; one that is switched off or goes inactive counts as unseen.
		static readonly HashSet<Renderer> seen = new HashSet<Renderer>();

		static void Render()
		{
			// Only the main camera counts, and only an overlap of bounds with its view in x and y;
			// Unity sends these messages for visibility to any camera.
			Camera camera = Camera.main;
			Vector3 low = camera != null ? camera.ViewportToWorldPoint(Vector3.zero) : Vector3.zero;
			Vector3 high = camera != null ? camera.ViewportToWorldPoint(Vector3.one) : Vector3.zero;
			var now = new HashSet<Renderer>();
			foreach (Renderer renderer in Live<Renderer>())
			{
				Bounds b = renderer.bounds;
				if (camera != null && renderer.enabled && b.max.x >= low.x && b.min.x <= high.x && b.max.y >= low.y && b.min.y <= high.y)
					now.Add(renderer);
			}
			foreach (Renderer renderer in seen)
				if (!now.Contains(renderer) && !renderer.destroyed && renderer.gameObject.Live)
					renderer.gameObject.SendMessage("OnBecameInvisible", SendMessageOptions.DontRequireReceiver);
			foreach (Renderer renderer in now)
				if (!seen.Contains(renderer))
					renderer.gameObject.SendMessage("OnBecameVisible", SendMessageOptions.DontRequireReceiver);
			seen.Clear();
			seen.UnionWith(now);
		}

		// components of active objects in loaded scenes (disabled behaviours included; prefabs never)
		internal static IEnumerable<T> Live<T>() where T : class
		{
			foreach (GameObject go in objects.ToArray())
			{
				if (!go.Live)
					continue;
				foreach (Component c in go.components.ToArray())
					if (!c.destroyed && c is T t)
						yield return t;
			}
		}

		// ---- scenes ----

		internal static SceneData SceneForNewObject()
		{
			if (prefabDepth > 0)
				return prefabScene;
			if (building != null)
				return building;
			if (active == null)
			{
				active = new SceneData { name = "Untitled", loaded = true };
				scenes.Add(active);
			}
			return active;
		}

		internal static void MoveToScene(GameObject go, SceneData s)
		{
			go.sceneData = s;
			foreach (Transform c in go.transform.children)
				MoveToScene(c.gameObject, s);
		}

		internal static void KeepOnLoad(UnityEngine.Object target)
		{
			GameObject go = target as GameObject ?? (target is Component c ? c.gameObject : null);
			if (go == null)
				return;
			// A child object takes its whole root hierarchy along here, where Unity warns that
			// DontDestroyOnLoad only works for root GameObjects.
			MoveToScene(go.transform.root.gameObject, keptScene);
			Refresh(go.transform.root.gameObject);
		}

		internal static void LoadScene(int buildIndex, LoadSceneMode mode)
		{
			SceneData r;
			if (!registry.TryGetValue(buildIndex, out r))
			{
				Debug.LogError("Scene with build index " + buildIndex + " couldn't be loaded because it has not been added to the build settings");
				return;
			}
			SceneData s = new SceneData { buildIndex = r.buildIndex, name = r.name, build = r.build };
			if (mode == LoadSceneMode.Additive)
				scenes.Add(s);
			pendingLoads.Add(new KeyValuePair<SceneData, bool>(s, mode == LoadSceneMode.Single));
		}

		internal static bool UnloadScene(SceneData s)
		{
			// The last loaded scene can be unloaded here, leaving no active scene; Unity refuses
			// to unload the last loaded scene.
			if (s == null || !scenes.Contains(s))
				return false;
			foreach (GameObject go in objects.ToArray())
				if (go.sceneData == s && go.transform.parent == null)
					DestroyTree(go);
			s.loaded = false;
			scenes.Remove(s);
			if (active == s)
				active = scenes.Count > 0 ? scenes[0] : null;
			return true;
		}

		static void LoadPendingScenes()
		{
			while (pendingLoads.Count > 0)
			{
				SceneData s = pendingLoads[0].Key;
				bool single = pendingLoads[0].Value;
				pendingLoads.RemoveAt(0);
				if (single)
				{
					foreach (GameObject go in objects.ToArray())
						if (!go.destroyed && go.sceneData != prefabScene && go.sceneData != keptScene && go.transform.parent == null)
							DestroyTree(go);
					foreach (SceneData old in scenes)
						old.loaded = false;
					scenes.Clear();
					scenes.Add(s);
					active = s;
					Time.timeSinceLevelLoad = 0f;
				}
				else if (!scenes.Contains(s))
					continue;
				building = s;
				try { s.build?.Invoke(); }
				catch (Exception e) { Report(e); }
				finally { building = null; }
				s.loaded = true;
				foreach (GameObject go in objects.ToArray())
					if (go.sceneData == s && go.transform.parent == null)
						Refresh(go);
			}
		}

		// ---- lifecycle ----

		internal static void Refresh(GameObject go, bool children = true)
		{
			if (go.destroyed)
				return;
			foreach (Component c in go.components.ToArray())
				if (c is MonoBehaviour mb)
					Apply(mb);
			if (children)
				foreach (Transform t in go.transform.children.ToArray())
					Refresh(t.gameObject);
		}

		// bring a behaviour's Awake/OnEnable/OnDisable state in line with its object and enabled flag
		internal static void Apply(MonoBehaviour mb)
		{
			if (mb.destroyed)
				return;
			bool live = mb.gameObject.Live;
			if (live && !mb.awoken)
			{
				mb.awoken = true;
				Call(mb, "Awake");
				live = mb.gameObject.Live;
			}
			bool on = live && mb.enabled && !mb.destroyed;
			if (on && !mb.onEnabled)
			{
				mb.onEnabled = true;
				if (!mb.started)
					starts.Add(mb);
				Call(mb, "OnEnable");
			}
			else if (!on && mb.onEnabled)
			{
				mb.onEnabled = false;
				Call(mb, "OnDisable");
			}
			if (!live)
				StopCoroutines(mb);
		}

		static void RunStarts()
		{
			while (starts.Count > 0)
			{
				MonoBehaviour[] batch = starts.ToArray();
				starts.Clear();
				foreach (MonoBehaviour mb in batch)
				{
					if (mb.destroyed || mb.started || !mb.onEnabled)
						continue;
					mb.started = true;
					if (Call(mb, "Start") is IEnumerator routine)
						StartCoroutine(mb, routine);
				}
			}
		}

		static void ForEach(string method)
		{
			foreach (GameObject go in objects.ToArray())
			{
				if (!go.Live)
					continue;
				foreach (Component c in go.components.ToArray())
					if (c is MonoBehaviour mb && mb.started && mb.onEnabled && !mb.destroyed && go.Live)
						Call(mb, method);
			}
		}

		internal static void QueueDestroy(UnityEngine.Object o)
		{
			if (UnityEngine.Object.Alive(o) && !destroyQueue.Contains(o))
				destroyQueue.Add(o);
		}

		static void DestroyNow(UnityEngine.Object o)
		{
			if (!UnityEngine.Object.Alive(o))
				return;
			// A Transform passed on its own is skipped silently, where Unity refuses to destroy a
			// Transform and logs an error.
			if (o is GameObject go)
				DestroyTree(go);
			else if (o is Transform)
				return;
			else if (o is Component c)
			{
				if (c is MonoBehaviour mb)
					Retire(mb);
				c.destroyed = true;
				c.gameObject.components.Remove(c);
			}
			else
				o.destroyed = true;
		}

		static void DestroyTree(GameObject go)
		{
			if (go.destroyed)
				return;
			go.transform.DetachSilently();
			Retire(go);
		}

		static void Retire(GameObject go)
		{
			foreach (Component c in go.components.ToArray())
				if (c is MonoBehaviour mb)
					Retire(mb);
			foreach (Transform t in go.transform.children.ToArray())
				Retire(t.gameObject);
			foreach (Component c in go.components)
				c.destroyed = true;
			go.destroyed = true;
			objects.Remove(go);
		}

		static void Retire(MonoBehaviour mb)
		{
			if (mb.destroyed)
				return;
			if (mb.onEnabled)
			{
				mb.onEnabled = false;
				Call(mb, "OnDisable");
			}
			if (mb.awoken)
				Call(mb, "OnDestroy");
			StopCoroutines(mb);
		}

		// ---- messages by reflection ----

		static readonly Dictionary<Type, Dictionary<string, MethodInfo[]>> methodCache = new Dictionary<Type, Dictionary<string, MethodInfo[]>>();

		// methods of that name with at most one parameter, private ones of base classes included, most-derived first
		static MethodInfo[] Methods(Type type, string name)
		{
			Dictionary<string, MethodInfo[]> byName;
			if (!methodCache.TryGetValue(type, out byName))
				methodCache[type] = byName = new Dictionary<string, MethodInfo[]>();
			MethodInfo[] found;
			if (byName.TryGetValue(name, out found))
				return found;
			List<MethodInfo> list = new List<MethodInfo>();
			for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (m.Name == name && !m.IsGenericMethodDefinition && m.GetParameters().Length <= 1)
						list.Add(m);
			return byName[name] = list.ToArray();
		}

		// a lifecycle message or a coroutine by name: a method without parameters
		internal static object Call(MonoBehaviour mb, string name)
		{
			foreach (MethodInfo m in Methods(mb.GetType(), name))
				if (m.GetParameters().Length == 0)
					return Invoke(m, mb, null);
			return null;
		}

		static object Invoke(MethodInfo m, object target, object[] args)
		{
			try { return m.Invoke(target, args); }
			catch (TargetInvocationException e) { Report(e.InnerException ?? e); }
			return null;
		}

		// a receiver whose parameter count matches the message first, then the other kind (a value is then dropped or defaulted)
		static bool Receive(MonoBehaviour target, string name, object arg)
		{
			bool hasArg = arg != null;
			foreach (bool exact in new[] { true, false })
				foreach (MethodInfo m in Methods(target.GetType(), name))
				{
					ParameterInfo[] ps = m.GetParameters();
					if ((ps.Length == 1) != (hasArg == exact))
						continue;
					object a = null;
					if (ps.Length == 1 && !Fit(ps[0], arg, out a))
						continue;
					Invoke(m, target, ps.Length == 1 ? new[] { a } : null);
					return true;
				}
			return false;
		}

		// an argument for the parameter: the value itself, a numeric widening (an int reaches a float), or the default when absent
		static bool Fit(ParameterInfo p, object arg, out object value)
		{
			Type t = p.ParameterType;
			value = null;
			if (arg == null)
			{
				if (p.HasDefaultValue)
					value = p.DefaultValue;
				else if (t.IsValueType)
					value = Activator.CreateInstance(t);
				return true;
			}
			if (t.IsInstanceOfType(arg))
			{
				value = arg;
				return true;
			}
			if (!t.IsPrimitive || !(arg is IConvertible))
				return false;
			try { value = Convert.ChangeType(arg, t); }
			catch (Exception) { return false; }
			return true;
		}

		internal static void SendMessage(GameObject go, string name, object value, SendMessageOptions options)
		{
			if (!go.activeInHierarchy)
				return;
			bool received = false;
			foreach (Component c in go.components.ToArray())
				if (c is MonoBehaviour mb && !mb.destroyed && Receive(mb, name, value))
					received = true;
			if (!received && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + name + " has no receiver!");
		}

		// whether a message sent to the object has a receiver (the host's click looks for OnMouseUpAsButton)
		public static bool Receives(GameObject go, string name)
		{
			foreach (Component c in go.components)
				if (c is MonoBehaviour mb && !mb.destroyed && Methods(mb.GetType(), name).Length > 0)
					return true;
			return false;
		}

		// an exception of the game's code is logged and the game goes on, as in Unity's player loop
		public static void Report(Exception e)
		{
			Exceptions.Add(e);
			Debug.LogException(e);
		}

		// ---- coroutines ----

		internal static UnityEngine.Coroutine StartCoroutine(MonoBehaviour mb, IEnumerator routine)
		{
			UnityEngine.Coroutine co = new UnityEngine.Coroutine { owner = mb, routine = routine };
			// Starting on an inactive object, or with no routine, gives a finished coroutine with
			// no message; Unity logs an error for an inactive object.
			if (routine == null || !mb.gameObject.Live)
			{
				co.done = true;
				return co;
			}
			coroutines.Add(co);
			Step(co);
			return co;
		}

		internal static void StopCoroutines(MonoBehaviour mb)
		{
			foreach (UnityEngine.Coroutine co in coroutines)
				if (co.owner == (object)mb)
					co.done = true;
		}

		static void Step(UnityEngine.Coroutine co)
		{
			bool more;
			try { more = co.routine.MoveNext(); }
			catch (Exception e)
			{
				Report(e);
				more = false;
			}
			if (!more)
			{
				co.done = true;
				return;
			}
			co.waitingOn = co.routine.Current;
			co.stepFrame = Time.frameCount;
			if (co.waitingOn is WaitForSeconds w)
				co.resumeAt = Time.time + w.seconds;
		}

		static void RunCoroutines(bool endOfFrame)
		{
			foreach (UnityEngine.Coroutine co in coroutines.ToArray())
			{
				if (co.done)
					continue;
				if (co.owner.destroyed || !co.owner.gameObject.Live)
				{
					co.done = true;
					continue;
				}
				bool ready;
				if (co.waitingOn is WaitForEndOfFrame)
					ready = endOfFrame;
				else if (endOfFrame || co.stepFrame == Time.frameCount)
					ready = false;
				else if (co.waitingOn is WaitForSeconds)
					ready = Time.time >= co.resumeAt;
				else if (co.waitingOn is UnityEngine.Coroutine inner)
					ready = inner.done;
				else
					ready = true;
				if (ready)
					Step(co);
			}
			coroutines.RemoveAll(c => c.done);
		}

		// ---- Instantiate: a deep clone of the hierarchy, references inside it pointed at the clone ----

		internal static UnityEngine.Object Clone(UnityEngine.Object original, Action<Transform> place)
		{
			if (!UnityEngine.Object.Alive(original))
				throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject root = original as GameObject ?? (original as Component)?.gameObject;
			if (root == null)
			{
				UnityEngine.Object copy = original.ShallowCopy();
				copy.name = original.name + "(Clone)";
				return copy;
			}
			Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			GameObject clone;
			prefabDepth++;
			try
			{
				clone = CloneTree(root, null, map);
				foreach (KeyValuePair<object, object> pair in new List<KeyValuePair<object, object>>(map))
					if (pair.Key is Component c && !(c is Transform))
						CopyFields(c, pair.Value, typeof(Component), map);
			}
			finally { prefabDepth--; }
			clone.name = root.name + "(Clone)";
			if (root.transform.parent != null)
			{
				clone.transform.position = root.transform.position;
				clone.transform.rotation = root.transform.rotation;
			}
			MoveToScene(clone, SceneForNewObject());
			place?.Invoke(clone.transform);
			Refresh(clone);
			return (UnityEngine.Object)map[original];
		}

		static GameObject CloneTree(GameObject src, Transform parent, Dictionary<object, object> map)
		{
			GameObject go = new GameObject(src.name);
			go.layer = src.layer;
			go.tag = src.tag;
			go.SetActiveSilently(src.activeSelf);
			map[src] = go;
			map[src.transform] = go.transform;
			go.transform.CopyLocal(src.transform);
			if (parent != null)
				go.transform.AttachSilently(parent);
			foreach (Component c in src.components)
			{
				if (c is Transform || c.destroyed)
					continue;
				Component n = (Component)Activator.CreateInstance(c.GetType(), true);
				n.gameObject = go;
				go.components.Add(n);
				map[c] = n;
			}
			foreach (Transform t in src.transform.children)
				CloneTree(t.gameObject, go.transform, map);
			return go;
		}

		static readonly Dictionary<Type, FieldInfo[]> fieldCache = new Dictionary<Type, FieldInfo[]>();

		static void CopyFields(object src, object dst, Type stopAt, Dictionary<object, object> map)
		{
			if (src is Behaviour b)
				((Behaviour)dst).enabled = b.enabled;
			for (Type t = src.GetType(); t != null && t != stopAt && t != typeof(Behaviour) && t != typeof(MonoBehaviour) && t != typeof(object); t = t.BaseType)
			{
				FieldInfo[] fields;
				// Every instance field not marked NonSerialized is copied, private ones without
				// SerializeField and property backing fields included; Unity's Instantiate carries
				// over only the fields its serializer handles.
				if (!fieldCache.TryGetValue(t, out fields))
					fieldCache[t] = fields = Array.FindAll(t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly),
						f => !f.IsDefined(typeof(NonSerializedAttribute), false));
				foreach (FieldInfo f in fields)
				{
					object v;
					if (CopyValue(f.GetValue(src), map, out v))
						f.SetValue(dst, v);
				}
			}
		}

		// what Unity's serializer would carry over; false leaves the new object's own value
		static bool CopyValue(object v, Dictionary<object, object> map, out object result)
		{
			result = v;
			if (v == null || v is string || v.GetType().IsValueType)
				return true;
			object mapped;
			if (map.TryGetValue(v, out mapped))
			{
				result = mapped;
				return true;
			}
			if (v is UnityEngine.Object)
				return true;
			Type type = v.GetType();
			if (v is Array a && a.Rank == 1)
			{
				Array copy = Array.CreateInstance(type.GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++)
				{
					object e;
					copy.SetValue(CopyValue(a.GetValue(i), map, out e) ? e : a.GetValue(i), i);
				}
				result = copy;
				return true;
			}
			if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
			{
				IList copy = (IList)Activator.CreateInstance(type);
				foreach (object item in (IList)v)
				{
					object e;
					copy.Add(CopyValue(item, map, out e) ? e : item);
				}
				result = copy;
				return true;
			}
			if (type.IsDefined(typeof(SerializableAttribute), false) && !(v is Delegate) && !(type.Namespace ?? "").StartsWith("System"))
			{
				object copy = RuntimeHelpers.GetUninitializedObject(type);
				map[v] = copy;
				CopyFields(v, copy, typeof(object), map);
				result = copy;
				return true;
			}
			return false;
		}
	}
}
