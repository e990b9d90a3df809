using UnityEngine;

/// <summary>
/// Item slot used to represent the content of UIItemStorage.
/// </summary>

[AddComponentMenu("NGUI/Examples/UI Storage Slot")]
public class UIStorageSlot : UIItemSlot
{
	public UIItemStorage storage;
	public int slot = 0;

	protected override InvGameItem observedItem
	{
		// With no storage assigned, the slot shows nothing.
		get { return (storage != null) ? storage.GetItem(slot) : null; }
	}

	protected override InvGameItem Replace (InvGameItem item)
	{
		// With no storage, the item is handed back unchanged.
		return (storage != null) ? storage.Replace(slot, item) : item;
	}
}
