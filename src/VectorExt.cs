/*
 * Maps a horizontal side to a unit vector pointing left or right; any other side value gives the
 * zero vector.
 */
using UnityEngine;

public static class VectorExt
{
	public static Vector2 GetSideVector2(this HorizontalSide side)
	{
		switch (side)
		{
			case HorizontalSide.Left: return Vector2.left;
			case HorizontalSide.Right: return Vector2.right;
			default: return Vector2.zero;
		}
	}
	
	public static Vector3 GetSideVector3(HorizontalSide side)
	{
		switch (side)
		{
			case HorizontalSide.Left: return Vector3.left;
			case HorizontalSide.Right: return Vector3.right;
			default: return Vector3.zero;
		}
	}
}
