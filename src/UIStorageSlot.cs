/*
 * Slot bound to one index of a UIItemStorage; it reads and swaps that index, or observes nothing
 * when no storage is set.
 */
using UnityEngine;

/// <summary>
/// Item slot linked to an item storage.
/// </summary>

[AddComponentMenu("NGUI/Examples/UI Storage Slot")]
public class UIStorageSlot : UIItemSlot
{
	public UIItemStorage storage;
	public int slot;

	/// <summary>
	/// We want to know when the item changes.
	/// </summary>

	protected override InvGameItem observedItem { get { return (storage != null) ? storage.GetItem(slot) : null; } }

	/// <summary>
	/// Retrieve the item from the storage.
	/// </summary>

	protected override InvGameItem Replace (InvGameItem item)
	{
		// With no storage assigned, the incoming item is handed back unchanged.
		return (storage != null) ? storage.Replace(slot, item) : item;
	}
}
