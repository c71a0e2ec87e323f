/*
 * Gathers physics layer names as static strings so code uses one spelling of each.
 */
using UnityEngine;

public class PhysicalLayers
{

  // Layers
	public static string DEFAULT = "Default";
	public static string ANCHOR = "Anchor";

	/// <summary>
	/// These are static fields, not constants, so code can still reassign them at run time.
	/// </summary>
	public static string SOLID = "Solid";
	public static string FRAGILE = "Fragile";
	public static string TRAP = "Trap";
	public static string BONUS = "Bonus";
	public static string SLIDE = "Slide";
    public static string PLAYER = "Player";
	public static string NPC = "NPC";
	public static string QUICKSAND = "Quicksand";
}
