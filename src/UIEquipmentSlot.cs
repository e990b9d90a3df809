using UnityEngine;

/// <summary>
/// Slot used to represent the item currently equipped in a specific slot.
/// </summary>

[AddComponentMenu("NGUI/Examples/UI Equipment Slot")]
public class UIEquipmentSlot : UIItemSlot
{
	public InvEquipment equipment;
	public InvBaseItem.Slot slot;

	protected override InvGameItem observedItem
	{
		// With no equipment assigned, the slot shows nothing.
		get { return (equipment != null) ? equipment.GetItem(slot) : null; }
	}

	protected override InvGameItem Replace (InvGameItem item)
	{
		// With no equipment, the item is handed back unchanged, so nothing is consumed.
		return (equipment != null) ? equipment.Replace(slot, item) : item;
	}
}
