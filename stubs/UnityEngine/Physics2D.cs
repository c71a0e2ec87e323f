// Stand-in for the Unity engine: Physics2D queries (ray, line, circle casts, circle overlap) on boxes and circles, hit structs, 3D gravity.
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Physics2D
	{
		public const int DefaultRaycastLayers = ~(1 << 2);
		public static Vector2 gravity { get; set; } = new Vector2(0f, -9.81f);

		public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
		{
			return Nearest(Cast(origin, 0f, direction, distance, layerMask));
		}

		public static RaycastHit2D Linecast(Vector2 start, Vector2 end, int layerMask = DefaultRaycastLayers)
		{
			return Nearest(Cast(start, 0f, end - start, (end - start).magnitude, layerMask));
		}

		public static RaycastHit2D[] LinecastAll(Vector2 start, Vector2 end, int layerMask = DefaultRaycastLayers)
		{
			return Cast(start, 0f, end - start, (end - start).magnitude, layerMask).ToArray();
		}

		public static RaycastHit2D CircleCast(Vector2 origin, float radius, Vector2 direction, float distance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
		{
			return Nearest(Cast(origin, radius, direction, distance, layerMask));
		}

		public static RaycastHit2D[] CircleCastAll(Vector2 origin, float radius, Vector2 direction, float distance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
		{
			return Cast(origin, radius, direction, distance, layerMask).ToArray();
		}

		public static Collider2D[] OverlapCircleAll(Vector2 point, float radius, int layerMask = DefaultRaycastLayers)
		{
			var result = new List<Collider2D>();
			foreach (var c in Collider2D.Active(layerMask))
				if (Geom.Overlaps(c.GetShape(), point, radius)) result.Add(c);
			return result.ToArray();
		}

		static RaycastHit2D Nearest(List<RaycastHit2D> hits)
		{
			return hits.Count > 0 ? hits[0] : default(RaycastHit2D);
		}

		// All hits along the cast, nearest first; a cast starting inside (or overlapping) a collider hits it at distance 0.
		static List<RaycastHit2D> Cast(Vector2 origin, float radius, Vector2 direction, float distance, int layerMask)
		{
			var hits = new List<RaycastHit2D>();
			Vector2 dir = direction.normalized;
			foreach (var c in Collider2D.Active(layerMask))
			{
				Shape s = c.GetShape();
				float t;
				Vector2 normal;
				if (Geom.Overlaps(s, origin, radius))
				{
					t = 0f;
					normal = -dir;
				}
				else if (dir.sqrMagnitude == 0f || !Geom.Cast(s, origin, dir, radius, out t, out normal) || t > distance)
					continue;
				Vector2 centroid = origin + dir * t;
				Vector2 point = t == 0f ? Geom.Closest(s, origin) : centroid - normal * radius;
				float fraction = float.IsInfinity(distance) || distance == 0f ? 0f : t / distance;
				hits.Add(new RaycastHit2D(c, point, normal, t, fraction, centroid));
			}
			hits.Sort((a, b) => a.distance.CompareTo(b.distance));
			return hits;
		}
	}

	// A collider's world shape: a box (centre, half size, turned by the angle whose cosine and sine are rot) or a circle (centre, radius).
	internal struct Shape
	{
		public bool circle;
		public Vector2 c, h;
		public float r;
		public Vector2 rot;

		public bool Turned { get { return !circle && rot.y != 0f; } }

		// A world direction in the box's frame, and back.
		public Vector2 ToLocal(Vector2 v) { return new Vector2(v.x * rot.x + v.y * rot.y, v.y * rot.x - v.x * rot.y); }
		public Vector2 ToWorld(Vector2 v) { return new Vector2(v.x * rot.x - v.y * rot.y, v.x * rot.y + v.y * rot.x); }

		// The same box unturned, for work in its frame.
		public Shape Unturned { get { return new Shape { c = c, h = h, rot = new Vector2(1f, 0f) }; } }

		// Half size of the world axis-aligned box around it.
		public Vector2 Extents
		{
			get { return circle ? new Vector2(r, r) : new Vector2(Mathf.Abs(rot.x) * h.x + Mathf.Abs(rot.y) * h.y, Mathf.Abs(rot.y) * h.x + Mathf.Abs(rot.x) * h.y); }
		}
	}

	internal static class Geom
	{
		public static Vector2 Closest(Shape s, Vector2 p)
		{
			if (s.circle)
			{
				Vector2 d = p - s.c;
				return d.magnitude <= s.r ? p : s.c + d * (s.r / d.magnitude);
			}
			if (s.Turned)
				return s.c + s.ToWorld(Closest(s.Unturned, s.c + s.ToLocal(p - s.c)) - s.c);
			return new Vector2(Mathf.Clamp(p.x, s.c.x - s.h.x, s.c.x + s.h.x), Mathf.Clamp(p.y, s.c.y - s.h.y, s.c.y + s.h.y));
		}

		public static bool Overlaps(Shape s, Vector2 p, float radius)
		{
			return (Closest(s, p) - p).magnitude <= radius;
		}

		// Do two shapes touch, allowing a gap up to tol (Unity's contact offset)?
		public static bool Touch(Shape a, Shape b, float tol)
		{
			if (!a.circle && !b.circle && (a.Turned || b.Turned))
				return ProjectionsOverlap(a, b, a.ToWorld(Vector2.right), tol) && ProjectionsOverlap(a, b, a.ToWorld(Vector2.up), tol)
					&& ProjectionsOverlap(a, b, b.ToWorld(Vector2.right), tol) && ProjectionsOverlap(a, b, b.ToWorld(Vector2.up), tol);
			if (!a.circle && !b.circle)
				return Mathf.Abs(a.c.x - b.c.x) <= a.h.x + b.h.x + tol && Mathf.Abs(a.c.y - b.c.y) <= a.h.y + b.h.y + tol;
			if (a.circle && b.circle)
				return (a.c - b.c).magnitude <= a.r + b.r + tol;
			Shape box = a.circle ? b : a, circle = a.circle ? a : b;
			return Overlaps(box, circle.c, circle.r + tol);
		}

		// Do two boxes' projections on the axis overlap (within tol)?
		static bool ProjectionsOverlap(Shape a, Shape b, Vector2 axis, float tol)
		{
			float ra = a.h.x * Mathf.Abs(Vector2.Dot(a.ToWorld(Vector2.right), axis)) + a.h.y * Mathf.Abs(Vector2.Dot(a.ToWorld(Vector2.up), axis));
			float rb = b.h.x * Mathf.Abs(Vector2.Dot(b.ToWorld(Vector2.right), axis)) + b.h.y * Mathf.Abs(Vector2.Dot(b.ToWorld(Vector2.up), axis));
			return Mathf.Abs(Vector2.Dot(b.c - a.c, axis)) <= ra + rb + tol;
		}

		static bool Ray(Vector2 o, Vector2 d, Vector2 centre, float r, out float t)
		{
			Vector2 f = o - centre;
			float b = f.x * d.x + f.y * d.y, cc = f.x * f.x + f.y * f.y - r * r, disc = b * b - cc;
			t = disc < 0f ? -1f : -b - Mathf.Sqrt(disc);
			return t >= 0f;
		}

		// Sweep a circle of the given radius (0 for a ray) from o along unit d; the start is known to be outside.
		public static bool Cast(Shape s, Vector2 o, Vector2 d, float radius, out float t, out Vector2 normal)
		{
			normal = Vector2.zero;
			if (s.circle)
			{
				if (!Ray(o, d, s.c, s.r + radius, out t)) return false;
				normal = (o + d * t - s.c).normalized;
				return true;
			}
			if (s.Turned)
			{
				bool hit = Cast(s.Unturned, s.c + s.ToLocal(o - s.c), s.ToLocal(d), radius, out t, out normal);
				normal = s.ToWorld(normal);
				return hit;
			}
			float tmin = float.NegativeInfinity, tmax = float.PositiveInfinity;
			t = 0f;
			for (int a = 0; a < 2; a++)
			{
				float oa = a == 0 ? o.x : o.y, da = a == 0 ? d.x : d.y, ca = a == 0 ? s.c.x : s.c.y, ha = (a == 0 ? s.h.x : s.h.y) + radius;
				if (Mathf.Abs(da) < 1e-9f)
				{
					if (oa < ca - ha || oa > ca + ha) return false;
					continue;
				}
				float t1 = (ca - ha - oa) / da, t2 = (ca + ha - oa) / da;
				if (Mathf.Min(t1, t2) > tmin)
				{
					tmin = Mathf.Min(t1, t2);
					normal = a == 0 ? new Vector2(da > 0 ? -1f : 1f, 0f) : new Vector2(0f, da > 0 ? -1f : 1f);
				}
				tmax = Mathf.Min(tmax, Mathf.Max(t1, t2));
			}
			if (tmin > tmax || tmax < 0f) return false;
			t = Mathf.Max(tmin, 0f);
			Vector2 p = o + d * t;
			if (radius > 0f && Mathf.Abs(p.x - s.c.x) > s.h.x && Mathf.Abs(p.y - s.c.y) > s.h.y)
			{
				var corner = new Vector2(s.c.x + Mathf.Sign(p.x - s.c.x) * s.h.x, s.c.y + Mathf.Sign(p.y - s.c.y) * s.h.y);
				if (!Ray(o, d, corner, radius, out t)) return false;
				normal = (o + d * t - corner).normalized;
			}
			return true;
		}
	}

	public struct RaycastHit2D
	{
		Collider2D _collider;

		internal RaycastHit2D(Collider2D collider, Vector2 point, Vector2 normal, float distance, float fraction, Vector2 centroid)
		{
			_collider = collider;
			this.point = point;
			this.normal = normal;
			this.distance = distance;
			this.fraction = fraction;
			this.centroid = centroid;
		}

		public Collider2D collider { get { return _collider; } }
		public Transform transform { get { return _collider != null ? _collider.transform : null; } }
		public Vector2 point { get; set; }
		public Vector2 normal { get; set; }
		public Vector2 centroid { get; set; }
		public float distance { get; set; }
		public float fraction { get; set; }

		public static implicit operator bool(RaycastHit2D hit)
		{
			return hit._collider != null;
		}
	}

	public struct ContactPoint2D
	{
		public Vector2 point { get; internal set; }
	}

	public class Collision2D
	{
		internal Collision2D(Collider2D other, Vector2 point)
		{
			collider = other;
			// Each collision carries exactly one contact point here, where Unity may report
			// several points for one contact.
			contacts = new[] { new ContactPoint2D { point = point } };
		}

		public Collider2D collider { get; private set; }
		public GameObject gameObject { get { return collider.gameObject; } }
		public Transform transform { get { return collider.transform; } }
		public ContactPoint2D[] contacts { get; private set; }
	}

	public static class Physics
	{
		public static Vector3 gravity { get; set; } = new Vector3(0f, -9.81f, 0f);
	}

	/// <summary>
	/// This struct has no members here, unlike Unity's RaycastHit, which carries point, normal,
	/// distance and collider.
	/// </summary>
	public struct RaycastHit
	{
	}
}
