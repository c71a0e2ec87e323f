/*
 * Aim line: each frame it draws its LineRenderer (whose material gives the dots) through positions.
 */
using UnityEngine;

[RequireComponent (typeof(LineRenderer))]
public class LineRendererDottedLine : MonoBehaviour
{
	public Vector3[] positions = new Vector3[2];

	LineRenderer _lineRenderer;

	void Awake()
	{
		_lineRenderer = GetComponent<LineRenderer>();
	}

	void LateUpdate()
	{
		for (int i = 0; i < positions.Length; i++)
		{
			_lineRenderer.SetPosition(i, positions[i]);
		}
	}
}
