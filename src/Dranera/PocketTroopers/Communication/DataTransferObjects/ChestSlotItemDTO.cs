using Dranera.PocketTroopers.Common;

namespace Dranera.PocketTroopers.Communication.DataTransferObjects
{
    /// <summary>
    /// Chests in an inventory slot.
    /// </summary>
    public class ChestSlotItemDTO : InventorySlotItemDTO
    {
        /// <summary>
        /// The quality of the chests.
        /// </summary>
        public ChestQuality ChestQuality { get; set; }
    }
}
