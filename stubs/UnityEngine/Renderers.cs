// Stand-in for the Unity engine: renderers, materials, line renderer, text mesh and gizmos as inert storage (nothing is drawn).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Material : Object
	{
		readonly Dictionary<string, Color> _colors = new Dictionary<string, Color>();

		public void SetColor(string name, Color value)
		{
			_colors[name] = value;
		}
	}

	public class Renderer : Component
	{
		internal Vector2 size;
		[NonSerialized] Material _material;

		public bool enabled { get; set; } = true;
		public Transform probeAnchor { get; set; }
		public Material material { get { return _material ?? (_material = new Material()); } set { _material = value; } }

		// Centred on the transform; the host sets the unscaled size (the art is absent).
		public Bounds bounds
		{
			get
			{
				Vector3 s = transform.lossyScale;
				return new Bounds(transform.position, new Vector3(Mathf.Abs(size.x * s.x), Mathf.Abs(size.y * s.y), 0f));
			}
		}
	}

	public class SpriteRenderer : Renderer
	{
		public Color color { get; set; } = Color.white;
	}

	public class MeshRenderer : Renderer
	{
	}

	public class LineRenderer : Renderer
	{
		List<Vector3> _positions = new List<Vector3>();

		public void SetPosition(int index, Vector3 position)
		{
			while (_positions.Count <= index) _positions.Add(Vector3.zero);
			_positions[index] = position;
		}
	}

	public class TextMesh : Component
	{
		public string text { get; set; }
	}

	public static class Gizmos
	{
		public static void DrawLine(Vector3 from, Vector3 to)
		{
		}

		public static void DrawSphere(Vector3 center, float radius)
		{
		}
	}
}
