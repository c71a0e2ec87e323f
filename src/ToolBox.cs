/*
 * Loads a Texture2D from a Resources path; the direct cast throws if the asset is another type.
 */
using UnityEngine;

public class ToolBox
{
	public static Texture2D GetTextureResource(string path)
	{
		return (Texture2D) Resources.Load(path);
	}
	
	public static string EnumToString<T>(T customEnum)
	{
		return "nill";
	}
}
