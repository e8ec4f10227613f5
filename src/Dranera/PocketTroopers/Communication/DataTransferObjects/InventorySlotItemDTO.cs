namespace Dranera.PocketTroopers.Communication.DataTransferObjects
{
    /// <summary>
    /// The items in one inventory slot.
    /// </summary>
    public class InventorySlotItemDTO
    {
        /// <summary>
        /// The slot index.
        /// </summary>
        public int SlotIndex { get; set; }

        /// <summary>
        /// The number of items in the slot.
        /// </summary>
        public int ItemsCount { get; set; }
    }
}
