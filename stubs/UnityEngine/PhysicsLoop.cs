// Stand-in for the Unity engine: the physics step that the frame loop runs after each FixedUpdate pass.
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using UnityStandIn;

namespace UnityEngine
{
	internal static class PhysicsLoop
	{
		const float ContactOffset = 0.01f;

		struct Pair
		{
			public Collider2D a, b;
		}

		class PairComparer : IEqualityComparer<Pair>
		{
			public bool Equals(Pair x, Pair y) { return ReferenceEquals(x.a, y.a) && ReferenceEquals(x.b, y.b); }
			public int GetHashCode(Pair p) { return RuntimeHelpers.GetHashCode(p.a) * 31 + RuntimeHelpers.GetHashCode(p.b); }
		}

		// Each touching pair and whether it is a trigger pair.
		static Dictionary<Pair, bool> _contacts = new Dictionary<Pair, bool>(new PairComparer());

		// Back to Unity's defaults (for the harness's reset).
		internal static void Reset()
		{
			_contacts.Clear();
			Physics2D.gravity = new Vector2(0f, -9.81f);
			Physics.gravity = new Vector3(0f, -9.81f, 0f);
		}

		internal static void Step(float fixedDeltaTime)
		{
			foreach (var body in new List<Rigidbody2D>(Engine.Live<Rigidbody2D>()))
				if (body != null && body.gameObject.activeInHierarchy) body.Integrate(fixedDeltaTime);

			var colliders = Collider2D.Active(-1);
			var bodies = colliders.ConvertAll(c => c.attachedRigidbody);
			var shapes = colliders.ConvertAll(c => c.GetShape());
			var now = new Dictionary<Pair, bool>(new PairComparer());
			for (int i = 0; i < colliders.Count; i++)
			{
				for (int j = i + 1; j < colliders.Count; j++)
				{
					Collider2D a = colliders[i], b = colliders[j];
					if (bodies[i] == null && bodies[j] == null) continue;
					if (bodies[i] != null && ReferenceEquals(bodies[i], bodies[j])) continue;
					// Touching pairs are only reported. Nothing in Step separates them or changes
					// a velocity, so non-trigger colliders pass through each other, unlike Unity,
					// whose solver pushes colliding dynamic bodies apart.
					if (!Geom.Touch(shapes[i], shapes[j], ContactOffset)) continue;
					Pair key = RuntimeHelpers.GetHashCode(a) < RuntimeHelpers.GetHashCode(b) ? new Pair { a = a, b = b } : new Pair { a = b, b = a };
					now[key] = a.isTrigger || b.isTrigger;
				}
			}

			var before = _contacts;
			_contacts = now;
			foreach (var old in before)
			{
				bool trigger;
				if (!now.TryGetValue(old.Key, out trigger) || trigger != old.Value)
					Send(old.Key, old.Value, old.Value ? "OnTriggerExit2D" : "OnCollisionExit2D");
			}
			foreach (var pair in now)
			{
				bool trigger;
				bool stays = before.TryGetValue(pair.Key, out trigger) && trigger == pair.Value;
				Send(pair.Key, pair.Value, pair.Value ? (stays ? "OnTriggerStay2D" : "OnTriggerEnter2D") : (stays ? "OnCollisionStay2D" : "OnCollisionEnter2D"));
			}
		}

		// The message goes to both objects: the other collider for triggers, a Collision2D for collisions.
		static void Send(Pair p, bool trigger, string message)
		{
			Deliver(p.a, p.b, trigger, message);
			Deliver(p.b, p.a, trigger, message);
		}

		static void Deliver(Collider2D self, Collider2D other, bool trigger, string message)
		{
			if (self == null || other == null || !self.gameObject.activeInHierarchy) return;
			object arg = trigger ? (object)other : new Collision2D(other, Geom.Closest(other.GetShape(), self.GetShape().c));
			self.gameObject.SendMessage(message, arg, SendMessageOptions.DontRequireReceiver);
		}
	}
}
