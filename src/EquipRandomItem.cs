/*
 * When clicked, picks a random item from the first database and equips it with random quality and
 * level.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Demo script that randomly equips a random item from the list of all possible items.
/// </summary>

[AddComponentMenu("NGUI/Examples/Equip Random Item")]
public class EquipRandomItem : MonoBehaviour
{
	public InvEquipment equipment;

	void OnClick ()
	{
		if (equipment == null) return;
		// Only the first database is drawn from; an empty list ends the click without equipping
		// anything.
		List<InvBaseItem> items = InvDatabase.list[0].items;
		if (items.Count == 0) return;
		int maxQuality = (int)InvGameItem.Quality._LastDoNotUse;

		int index = Random.Range(0, items.Count);
		InvBaseItem baseItem = items[index];

		// The item's position in the first database's list is passed as its ID.
		InvGameItem item = new InvGameItem(index, baseItem);
		item.quality = (InvGameItem.Quality)Random.Range(0, maxQuality);
		item.itemLevel = NGUITools.RandomRange(baseItem.minItemLevel, baseItem.maxItemLevel);
		equipment.Equip(item);
	}
}
