// Stand-in for the Unity engine: Transform, a full translate-rotate-scale hierarchy.
using System.Collections.Generic;
using UnityStandIn;

namespace UnityEngine
{
	public class Transform : Component
	{
		Vector3 _localPosition;
		Quaternion _localRotation = Quaternion.identity;
		Vector3 _localScale = Vector3.one;
		Transform _parent;
		internal readonly List<Transform> children = new List<Transform>();

		internal Transform() { }

		public Vector3 localPosition { get { return _localPosition; } set { _localPosition = value; } }
		public Quaternion localRotation { get { return _localRotation; } set { _localRotation = value; } }
		public Vector3 localScale { get { return _localScale; } set { _localScale = value; } }

		public Matrix4x4 localToWorldMatrix
		{
			get
			{
				Matrix4x4 m = Matrix4x4.TRS(_localPosition, _localRotation, _localScale);
				return _parent == null ? m : _parent.localToWorldMatrix * m;
			}
		}
		public Matrix4x4 worldToLocalMatrix { get { return localToWorldMatrix.inverse; } }

		public Vector3 position
		{
			get { return _parent == null ? _localPosition : _parent.TransformPoint(_localPosition); }
			set { _localPosition = _parent == null ? value : _parent.InverseTransformPoint(value); }
		}

		public Quaternion rotation
		{
			get { return _parent == null ? _localRotation : _parent.rotation * _localRotation; }
			set { _localRotation = _parent == null ? value : Quaternion.Inverse(_parent.rotation) * value; }
		}

		public Vector3 lossyScale
		{
			// Scales are multiplied per axis and rotation is ignored, so under a non-uniformly
			// scaled parent with a child rotated against it this gives a different value from
			// Unity, which takes the rotation into account. For example, with parent (2, 1, 1) and
			// the child turned 90° about z, this gives (2, 1, 1) and Unity gives (1, 2, 1).
			get { return _parent == null ? _localScale : Vector3.Scale(_parent.lossyScale, _localScale); }
		}

		public Vector3 up { get { return rotation * Vector3.up; } }

		public Transform parent
		{
			get { return _parent; }
			set { SetParent(value, true); }
		}

		void SetParent(Transform p, bool worldPositionStays)
		{
			if (p == _parent)
				return;
			for (Transform t = p; t != null; t = t._parent)
				if (t == this)
					return;
			Vector3 pos = position, scale = lossyScale;
			Quaternion rot = rotation;
			if (_parent != null)
				_parent.children.Remove(this);
			_parent = p;
			if (p != null)
			{
				p.children.Add(this);
				Engine.MoveToScene(gameObject, p.gameObject.sceneData);
			}
			if (worldPositionStays)
			{
				position = pos;
				rotation = rot;
				Vector3 ps = p == null ? Vector3.one : p.lossyScale;
				_localScale = new Vector3(Div(scale.x, ps.x), Div(scale.y, ps.y), Div(scale.z, ps.z));
			}
			Engine.Refresh(gameObject);
		}

		static float Div(float a, float b) { return b == 0f ? a : a / b; }

		internal void AttachSilently(Transform p)
		{
			_parent = p;
			p.children.Add(this);
		}

		internal void DetachSilently()
		{
			if (_parent != null)
				_parent.children.Remove(this);
			_parent = null;
		}

		internal Transform root { get { return _parent == null ? this : _parent.root; } }
		public int childCount { get { return children.Count; } }
		public Transform GetChild(int index) { return children[index]; }

		public Vector3 TransformPoint(Vector3 p) { return localToWorldMatrix.MultiplyPoint3x4(p); }
		public Vector3 InverseTransformPoint(Vector3 p) { return worldToLocalMatrix.MultiplyPoint3x4(p); }

		public void Translate(Vector3 translation) { Translate(translation, Space.Self); }

		public void Translate(Vector3 translation, Space relativeTo)
		{
			position += relativeTo == Space.World ? translation : rotation * translation;
		}

		// the obsolete overload: the angle is in radians, about a world axis through the pivot
		public void RotateAround(Vector3 axis, float angle)
		{
			rotation = Quaternion.AngleAxis(angle * Mathf.Rad2Deg, axis) * rotation;
		}

		internal void CopyLocal(Transform from)
		{
			_localPosition = from._localPosition;
			_localRotation = from._localRotation;
			_localScale = from._localScale;
		}

		internal T GetComponentInChildren<T>()
		{
			if (!gameObject.activeInHierarchy)
				return default(T);
			T own = gameObject.GetComponent<T>();
			if (own != null && !(own is Object o && !o))
				return own;
			foreach (Transform c in children)
			{
				T found = c.GetComponentInChildren<T>();
				if (found != null)
					return found;
			}
			return default(T);
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive)
		{
			List<T> list = new List<T>();
			Collect(list, includeInactive);
			return list.ToArray();
		}

		void Collect<T>(List<T> list, bool includeInactive)
		{
			if (!includeInactive && !gameObject.activeInHierarchy)
				return;
			list.AddRange(gameObject.GetComponents<T>());
			foreach (Transform c in children)
				c.Collect(list, includeInactive);
		}

		/// <summary>
		/// Inactive GameObjects are searched too, unlike Unity, where GetComponentInParent without
		/// includeInactive returns only components on active GameObjects.
		/// </summary>
		internal T GetComponentInParent<T>()
		{
			for (Transform t = this; t != null; t = t._parent)
			{
				T c = t.gameObject.GetComponent<T>();
				if (c != null)
					return c;
			}
			return default(T);
		}
	}
}
