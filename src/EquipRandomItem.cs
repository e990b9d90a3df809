using UnityEngine;

/// <summary>
/// Just for testing purposes, this script equips a random item.
/// </summary>

[AddComponentMenu("NGUI/Examples/Equip Random Item")]
public class EquipRandomItem : MonoBehaviour
{
	public InvEquipment equipment;

	void OnClick ()
	{
		if (equipment == null) return;

		// If the database has no items, don't bother
		System.Collections.Generic.List<InvBaseItem> items = InvDatabase.list[0].items;

		// Only the first database is used.
		if (items.Count == 0) return;

		int max = (int)InvGameItem.Quality._LastDoNotUse;
		int index = Random.Range(0, items.Count);

		InvBaseItem baseItem = items[index];
		// The item's position in that list is passed as its ID.
		InvGameItem item = new InvGameItem(index, baseItem);
		item.quality = (InvGameItem.Quality)Random.Range(0, max);
		item.itemLevel = NGUITools.RandomRange(baseItem.minItemLevel, baseItem.maxItemLevel);
		equipment.Equip(item);
	}
}
