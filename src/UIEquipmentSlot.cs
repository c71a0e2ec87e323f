/*
 * Slot that shows, and swaps through, the item held in one slot of an InvEquipment; with no
 * equipment set, it observes nothing.
 */
using UnityEngine;

/// <summary>
/// Item slot that displays the item equipped at the specified inventory slot.
/// </summary>

[AddComponentMenu("NGUI/Examples/UI Equipment Slot")]
public class UIEquipmentSlot : UIItemSlot
{
	public InvEquipment equipment;
	public InvBaseItem.Slot slot;

	/// <summary>
	/// We want to know when the item changes.
	/// </summary>

	protected override InvGameItem observedItem { get { return (equipment != null) ? equipment.GetItem(slot) : null; } }

	/// <summary>
	/// Retrieve the item from the equipment.
	/// </summary>

	protected override InvGameItem Replace (InvGameItem item)
	{
		// With no equipment assigned, the incoming item is handed back unchanged, so nothing is
		// stored.
		return (equipment != null) ? equipment.Replace(slot, item) : item;
	}
}
