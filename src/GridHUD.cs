/*
 * Debug overlay of the level's spawn points: InitGridPositions takes their positions, SwitchGrid
 * shows or hides a cross drawn at each of them.
 */
using UnityEngine;

public class GridHUD : MonoBehaviour
{
	public SpawnPoint[] spawnPoints = new SpawnPoint[0];

	Vector3[] _gridPositions = new Vector3[0];
	public bool shown { get; private set; }

	public void InitGridPositions()
	{
		_gridPositions = new Vector3[spawnPoints.Length];
		for (int i = 0; i < spawnPoints.Length; i++)
		{
			_gridPositions[i] = spawnPoints[i].transform.position;
		}
	}

	public void SwitchGrid()
	{
		shown = !shown;
	}

	void Update()
	{
		if (!shown)
			return;

		foreach (var position in _gridPositions)
		{
			Debug.DrawLine(position + Vector3.left * 0.5f, position + Vector3.right * 0.5f, Color.green);
			Debug.DrawLine(position + Vector3.down * 0.5f, position + Vector3.up * 0.5f, Color.green);
		}
	}
}
