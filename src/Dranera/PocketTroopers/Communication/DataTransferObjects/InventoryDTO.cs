using System.Collections.Generic;
using Newtonsoft.Json;

namespace Dranera.PocketTroopers.Communication.DataTransferObjects
{
    /// <summary>
    /// The player's inventory.
    /// </summary>
    public class InventoryDTO
    {
        /// <summary>
        /// The items in the inventory slots.
        /// </summary>
        [JsonProperty(ItemTypeNameHandling = TypeNameHandling.Auto)]
        public List<InventorySlotItemDTO> SlotItems { get; set; }
    }
}
