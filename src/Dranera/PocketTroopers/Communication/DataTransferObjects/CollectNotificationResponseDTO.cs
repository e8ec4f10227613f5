namespace Dranera.PocketTroopers.Communication.DataTransferObjects
{
    /// <summary>
    /// The answer to collecting inbox notifications.
    /// </summary>
    public class CollectNotificationResponseDTO : PlayerResourcesDTO
    {
        /// <summary>
        /// The arsenal after the operation.
        /// </summary>
        public ArsenalDTO Arsenal { get; set; }
    }
}
