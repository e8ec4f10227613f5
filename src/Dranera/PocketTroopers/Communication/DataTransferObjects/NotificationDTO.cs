namespace Dranera.PocketTroopers.Communication.DataTransferObjects
{
    /// <summary>
    /// An inbox notification.
    /// </summary>
    public class NotificationDTO
    {
        /// <summary>
        /// The notification id.
        /// </summary>
        public string Id { get; set; }
    }
}
