// Stand-in for NGUI's inventory example classes (InvBaseItem, InvGameItem, InvDatabase, InvEquipment,
// UIItemSlot, UIItemStorage) that the example scripts in src call: item definitions kept in
// databases, items made from them, an equipment holder that fills slots and attaches the items'
// models at InvAttachmentPoints, a storage list, and slots that pick up and put down items on click.
using System.Collections.Generic;
using UnityEngine;

#region Items
/// <summary>
/// An item definition: where it is worn, its level range and the model attached when worn.
/// </summary>
[System.Serializable]
public class InvBaseItem
{
	public enum Slot { None, Weapon, Shield, Body, Shoulders, Bracers, Boots, Trinket }

	public int id;
	public string name;
	public Slot slot = Slot.None;
	public int minItemLevel = 1;
	public int maxItemLevel = 50;
	public GameObject attachment;
}

/// <summary>
/// An item made from a definition, with its own quality and level.
/// </summary>
public class InvGameItem
{
	public enum Quality { Broken, Worn, Sturdy, Polished, Superior, Epic, Legendary, _LastDoNotUse }

	public Quality quality = Quality.Sturdy;
	public int itemLevel = 1;

	InvBaseItem m_BaseItem;

	public InvGameItem(int id, InvBaseItem baseItem)
	{
		m_BaseItem = baseItem;
	}

	public InvBaseItem baseItem { get { return m_BaseItem; } }
}

/// <summary>
/// A list of item definitions; every enabled database is in InvDatabase.list.
/// </summary>
public class InvDatabase : MonoBehaviour
{
	public static List<InvDatabase> list = new List<InvDatabase>();

	public List<InvBaseItem> items = new List<InvBaseItem>();

	void OnEnable()
	{
		list.Add(this);
	}

	void OnDisable()
	{
		list.Remove(this);
	}

	/// <summary>
	/// The definition with that id in any database, or null.
	/// </summary>
	public static InvBaseItem FindByID(int id)
	{
		for (int i = 0; i < list.Count; ++i)
		{
			InvBaseItem item = list[i].items.Find(b => b.id == id);
			if (item != null) return item;
		}
		return null;
	}
}
#endregion

#region Holders
/// <summary>
/// The items a character wears, one a slot; wearing one attaches its model at the matching points.
/// </summary>
public class InvEquipment : MonoBehaviour
{
	Dictionary<InvBaseItem.Slot, InvGameItem> m_Items = new Dictionary<InvBaseItem.Slot, InvGameItem>();

	public InvGameItem Equip(InvGameItem item)
	{
		return Replace(item.baseItem.slot, item);
	}

	/// <summary>
	/// Puts the item (or nothing) in the slot and returns what was there; an item made for another
	/// slot is handed back unchanged.
	/// </summary>
	public InvGameItem Replace(InvBaseItem.Slot slot, InvGameItem item)
	{
		if (slot == InvBaseItem.Slot.None || (item != null && item.baseItem.slot != slot)) return item;

		InvGameItem prev = GetItem(slot);
		m_Items[slot] = item;

		InvAttachmentPoint[] points = GetComponentsInChildren<InvAttachmentPoint>();
		for (int i = 0; i < points.Length; ++i)
		{
			if (points[i].slot == slot) points[i].Attach(item != null ? item.baseItem.attachment : null);
		}
		return prev;
	}

	public InvGameItem GetItem(InvBaseItem.Slot slot)
	{
		InvGameItem item;
		return m_Items.TryGetValue(slot, out item) ? item : null;
	}
}

/// <summary>
/// A fixed number of item places.
/// </summary>
public class UIItemStorage : MonoBehaviour
{
	public int maxItemCount = 8;

	List<InvGameItem> m_Items = new List<InvGameItem>();

	public List<InvGameItem> items
	{
		get
		{
			while (m_Items.Count < maxItemCount) m_Items.Add(null);
			return m_Items;
		}
	}

	public InvGameItem GetItem(int slot)
	{
		return slot < items.Count ? m_Items[slot] : null;
	}

	/// <summary>
	/// Puts the item in the place and returns what was there; past the last place the item is handed back.
	/// </summary>
	public InvGameItem Replace(int slot, InvGameItem item)
	{
		if (slot >= items.Count) return item;
		InvGameItem prev = m_Items[slot];
		m_Items[slot] = item;
		return prev;
	}
}

/// <summary>
/// Shows one place's item by name; a click picks the item up, or puts down (swaps) the item held.
/// </summary>
public abstract class UIItemSlot : MonoBehaviour
{
	static InvGameItem s_DraggedItem;

	public UILabel label;

	protected abstract InvGameItem observedItem { get; }
	protected abstract InvGameItem Replace(InvGameItem item);

	void OnClick()
	{
		if (s_DraggedItem != null) s_DraggedItem = Replace(s_DraggedItem);
		else if (observedItem != null) s_DraggedItem = Replace(null);
	}

	void Update()
	{
		InvGameItem item = observedItem;
		if (label != null) label.text = item != null ? item.baseItem.name : "";
	}
}
#endregion
