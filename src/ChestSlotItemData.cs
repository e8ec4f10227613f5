/*
 * Inventory slot item that also records the quality of the chest it holds.
 */
using Dranera.PocketTroopers.Common;

	public class ChestSlotItemData : InventorySlotItemData
	{
		public ChestQuality ChestQuality { get; set; }
	}
