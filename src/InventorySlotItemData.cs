/*
 * Abstract base for an inventory slot item, giving its slot index and item count.
 */
using Dranera.PocketTroopers.Common;

	public abstract class InventorySlotItemData
	{
		protected InventorySlotItemData()
		{
		}

		public int SlotIndex { get; set; }

		public int ItemsCount { get; set; }
	}
