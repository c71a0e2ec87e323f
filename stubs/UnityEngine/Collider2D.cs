// Stand-in for the Unity engine: 2D colliders (boxes turned by the transform's z rotation, and circles, scaled by the transform's lossy scale).
using System.Collections.Generic;
using UnityStandIn;

namespace UnityEngine
{
	public abstract class Collider2D : Behaviour
	{
		public bool isTrigger { get; set; }
		public Vector2 offset { get; set; }

		public Rigidbody2D attachedRigidbody { get { return GetComponentInParent<Rigidbody2D>(); } }

		public Bounds bounds
		{
			get
			{
				Shape s = GetShape();
				Vector2 h = s.Extents;
				return new Bounds(new Vector3(s.c.x, s.c.y, transform.position.z), new Vector3(h.x * 2f, h.y * 2f, 0f));
			}
		}

		internal abstract Shape GetShape();

		internal Vector2 Centre { get { return transform.TransformPoint(offset); } }

		internal Vector2 LossyScale { get { Vector3 s = transform.lossyScale; return new Vector2(Mathf.Abs(s.x), Mathf.Abs(s.y)); } }

		// The enabled colliders of active scene objects on the layers of the mask.
		internal static List<Collider2D> Active(int layerMask)
		{
			var list = new List<Collider2D>();
			foreach (var c in Engine.Live<Collider2D>())
				if (c.enabled && (layerMask & (1 << c.gameObject.layer)) != 0) list.Add(c);
			return list;
		}
	}

	public class BoxCollider2D : Collider2D
	{
		public Vector2 size { get; set; } = Vector2.one;

		internal override Shape GetShape()
		{
			Vector2 s = LossyScale;
			float angle = transform.rotation.eulerAngles.z * Mathf.Deg2Rad;
			return new Shape { c = Centre, h = new Vector2(size.x * s.x / 2f, size.y * s.y / 2f), rot = new Vector2(Mathf.Cos(angle), Mathf.Sin(angle)) };
		}
	}

	public class CircleCollider2D : Collider2D
	{
		public float radius { get; set; } = 0.5f;

		internal override Shape GetShape()
		{
			Vector2 s = LossyScale;
			return new Shape { circle = true, c = Centre, r = radius * Mathf.Max(s.x, s.y) };
		}
	}
}
