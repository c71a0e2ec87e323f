/*
 * On start, equips each listed item ID on this object's InvEquipment, adding one if absent, with
 * random quality and a random level within the item's range, then removes itself.
 */
using UnityEngine;

/// <summary>
/// Demo script that randomly equips items from the list.
/// </summary>

[AddComponentMenu("NGUI/Examples/Equip Items")]
public class EquipItems : MonoBehaviour
{
	public int[] itemIDs;

	void Start ()
	{
		if (itemIDs != null && itemIDs.Length > 0)
		{
			InvEquipment inv = GetComponent<InvEquipment>();
			
			if (inv == null)
			{
				inv = gameObject.AddComponent<InvEquipment>();
			}

			int maxQuality = (int)InvGameItem.Quality._LastDoNotUse;

			for (int i = 0, imax = itemIDs.Length; i < imax; ++i)
			{
				int id = itemIDs[i];
				InvBaseItem baseItem = InvDatabase.FindByID(id);

				if (baseItem != null)
				{
					InvGameItem item = new InvGameItem(id, baseItem);
					// Random.Range with ints excludes the maximum, so quality takes values 0
					// through 11.
					item.quality = (InvGameItem.Quality)Random.Range(0, maxQuality);
					item.itemLevel = NGUITools.RandomRange(baseItem.minItemLevel, baseItem.maxItemLevel);
					inv.Equip(item);
				}
				else Debug.LogWarning("Can't resolve the item ID of " + id);
			}
		}
		// Runs even when the list is empty, so the component is always removed after Start.
		Destroy(this);
	}
}
