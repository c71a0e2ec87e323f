// Stand-in for the Unity engine: GameObject, its component list, activation and messages.
using System;
using System.Collections.Generic;
using UnityStandIn;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal Engine.SceneData sceneData;
		bool _activeSelf = true;
		int _layer;
		Transform _transform;

		public GameObject(string name)
		{
			this.name = name;
			sceneData = Engine.SceneForNewObject();
			_transform = new Transform();
			_transform.gameObject = this;
			components.Add(_transform);
			Engine.objects.Add(this);
		}

		public Transform transform { get { return _transform; } }
		/// <summary>
		/// Any string is accepted as a tag here, while Unity throws when the tag has not been
		/// defined in its tag manager.
		/// </summary>
		public string tag { get; set; } = "Untagged";

		public int layer
		{
			get { return _layer; }
			set
			{
				if (value < 0 || value > 31)
					throw new ArgumentException("A game object can only be in one layer. The layer needs to be in the range [0...31]");
				_layer = value;
			}
		}

		public bool activeSelf { get { return _activeSelf; } }

		public bool activeInHierarchy
		{
			get { return !destroyed && _activeSelf && (_transform.parent == null || _transform.parent.gameObject.activeInHierarchy); }
		}

		// active in a loaded scene: what gets Awake, Update, physics and the searches
		internal bool Live { get { return sceneData != null && sceneData.loaded && activeInHierarchy; } }

		internal void SetActiveSilently(bool value) { _activeSelf = value; }

		public void SetActive(bool value)
		{
			if (_activeSelf == value)
				return;
			_activeSelf = value;
			Engine.Refresh(this);
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public Component AddComponent(Type componentType)
		{
			Component c = (Component)Activator.CreateInstance(componentType, true);
			c.gameObject = this;
			components.Add(c);
			Engine.Refresh(this, false);
			return c;
		}

		public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }

		public Component GetComponent(Type type)
		{
			foreach (Component c in components)
				if (!c.destroyed && type.IsInstanceOfType(c))
					return c;
			return null;
		}

		internal T[] GetComponents<T>()
		{
			List<T> list = new List<T>();
			foreach (Component c in components)
				if (!c.destroyed && c is T t)
					list.Add(t);
			return list.ToArray();
		}

		public T GetComponentInChildren<T>() { return _transform.GetComponentInChildren<T>(); }
		public T[] GetComponentsInChildren<T>() { return _transform.GetComponentsInChildren<T>(false); }

		public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }
		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			Engine.SendMessage(this, methodName, value, options);
		}
	}
}
