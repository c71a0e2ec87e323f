// Stand-in for the Unity engine: Rigidbody2D (gravity and velocity for non-kinematic bodies, no solver) and the 2D joints (inert).
namespace UnityEngine
{
	public enum ForceMode2D
	{
		Force,
		Impulse
	}

	public class Rigidbody2D : Component
	{
		bool _isKinematic;
		Vector2 _velocity, _force;

		public bool isKinematic { get { return _isKinematic; } set { _isKinematic = value; sleeping = false; } }
		public float gravityScale { get; set; } = 1f;
		public Vector2 velocity { get { return _velocity; } set { _velocity = value; sleeping = false; } }
		public float angularVelocity { get; set; }
		internal bool sleeping { get; private set; }

		public Vector2 position
		{
			get { return transform.position; }
			set { transform.position = new Vector3(value.x, value.y, transform.position.z); }
		}

		public void Sleep()
		{
			sleeping = true;
			_velocity = Vector2.zero;
			_force = Vector2.zero;
		}

		public void AddForce(Vector2 force, ForceMode2D mode = ForceMode2D.Force)
		{
			if (mode == ForceMode2D.Impulse) _velocity += force;
			else _force += force;
			sleeping = false;
		}

		public void AddRelativeForce(Vector2 relativeForce, ForceMode2D mode = ForceMode2D.Force)
		{
			AddForce(transform.rotation * (Vector3)relativeForce, mode);
		}

		// One fixed step of semi-implicit Euler (mass 1).
		internal void Integrate(float dt)
		{
			// Kinematic bodies stop here, so a velocity set on them never moves them. In Unity a
			// kinematic Rigidbody2D still moves by its velocity and ignores only gravity and
			// forces.
			if (_isKinematic || sleeping) return;
			_velocity += (Physics2D.gravity * gravityScale + _force) * dt;
			_force = Vector2.zero;
			position += _velocity * dt;
		}
	}

	public class Joint2D : Behaviour
	{
		public Rigidbody2D connectedBody { get; set; }
	}

	public class DistanceJoint2D : Joint2D
	{
		public float distance { get; set; }
	}
}
