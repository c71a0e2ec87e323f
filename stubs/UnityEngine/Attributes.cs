// Stand-in for the Unity engine: inspector attributes (inert metadata), enums, exceptions and LayerMask with its layer table.
using System;

namespace UnityEngine
{
	[AttributeUsage(AttributeTargets.All, AllowMultiple = true)]
	public abstract class PropertyAttribute : Attribute
	{
	}

	public sealed class HeaderAttribute : PropertyAttribute
	{
		/// <summary>
		/// The header text is dropped in this stub; Unity's HeaderAttribute keeps it in its header
		/// field.
		/// </summary>
		public HeaderAttribute(string header) { }
	}

	public sealed class RangeAttribute : PropertyAttribute
	{
		/// <summary>
		/// Both bounds are dropped in this stub; Unity's RangeAttribute keeps them in its min and
		/// max fields.
		/// </summary>
		public RangeAttribute(float min, float max) { }
	}

	public sealed class SpaceAttribute : PropertyAttribute
	{
	}

	public sealed class TextAreaAttribute : PropertyAttribute
	{
	}

	[AttributeUsage(AttributeTargets.All)]
	public sealed class SerializeField : Attribute
	{
	}

	[AttributeUsage(AttributeTargets.All)]
	public sealed class HideInInspector : Attribute
	{
	}

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class RequireComponent : Attribute
	{
		public RequireComponent(Type requiredComponent) { }
	}

	[AttributeUsage(AttributeTargets.Class)]
	public sealed class AddComponentMenu : Attribute
	{
		public AddComponentMenu(string menuName) { }
	}

	[AttributeUsage(AttributeTargets.Class)]
	public sealed class CreateAssetMenuAttribute : Attribute
	{
		public string menuName { get; set; }
	}

	public enum SendMessageOptions
	{
		RequireReceiver,
		DontRequireReceiver
	}

	public enum Space
	{
		World,
		Self
	}

	public class MissingReferenceException : Exception
	{
		public MissingReferenceException(string message) : base(message) { }
	}

	public class UnassignedReferenceException : Exception
	{
		public UnassignedReferenceException(string message) : base(message) { }
	}

	public struct LayerMask
	{
		// Unity's built-in layers, then the project's (Player is 9 as the code hard-codes it; 12 is what the skill getters mask)
		static readonly string[] names = new string[32];

		static LayerMask()
		{
			names[0] = "Default";
			names[1] = "TransparentFX";
			names[2] = "Ignore Raycast";
			names[4] = "Water";
			names[5] = "UI";
			names[8] = "Anchor";
			names[9] = "Player";
			names[10] = "NPC";
			names[11] = "Trap";
			names[12] = "Quicksand";
			names[13] = "Solid";
			names[14] = "Fragile";
			names[15] = "Bonus";
			names[16] = "Slide";
		}

		int m_Mask;

		public int value { get { return m_Mask; } }

		public static implicit operator int(LayerMask mask) { return mask.m_Mask; }
		public static implicit operator LayerMask(int intVal) { return new LayerMask { m_Mask = intVal }; }

		public static int NameToLayer(string layerName) { return Array.IndexOf(names, layerName); }
	}
}
