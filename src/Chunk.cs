/*
 * One instantiated chunk object on a square grid. SetPosition maps grid X and Y to world X and Z,
 * so X 2 and Y 3 with size 12 land at (24, 0, 36).
 */
using UnityEngine;

public class Chunk
{
	public int X;
	public int Y;
	public GameObject chunkObject;
	public int chunkSize = 12;

	public Chunk(GameObject chunkPrefab, int size)
	{
		chunkObject = Object.Instantiate(chunkPrefab);
		chunkSize = size;
	}

	public void SetPosition(int posX, int posY)
	{
		Y = posY;
		X = posX;

		chunkObject.transform.position = new Vector3(X * chunkSize, 0, Y * chunkSize);
	}

	public void Destroy()
	{
		Object.Destroy(chunkObject);
		chunkObject = null;
	} 
}
