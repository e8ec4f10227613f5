namespace Dranera.PocketTroopers.Communication.DataTransferObjects
{
    /// <summary>
    /// The answer to getting chests from a provider.
    /// </summary>
    public class SupplyChestsResponseDTO : PlayerResourcesDTO
    {
        /// <summary>
        /// The inventory after the operation.
        /// </summary>
        public InventoryDTO Inventory { get; set; }

        /// <summary>
        /// The chest providers after the operation.
        /// </summary>
        public ChestProgressDTO ChestProgress { get; set; }
    }
}
