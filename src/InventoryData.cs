/*
 * Settable holder for inventory slot items, which can be any InventorySlotItemData subtype.
 */
using System.Collections.Generic;

public class InventoryData
{
	public InventoryData()
	{
	}

	public IEnumerable<InventorySlotItemData> SlotItems { get; set; }
}
