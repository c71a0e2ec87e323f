// Stand-in for the Unity engine: 3D colliders, named only as NGUI button colliders (inert).
namespace UnityEngine
{
	public class Collider : Component
	{
		public bool enabled { get; set; } = true;
	}

	public class BoxCollider : Collider
	{
	}
}
