using System.Collections.Generic;

namespace Dranera.PocketTroopers.Communication.DataTransferObjects
{
    /// <summary>
    /// A text message.
    /// </summary>
    public class TextNotificationDTO : NotificationDTO
    {
        /// <summary>
        /// The text in each language, by language code.
        /// </summary>
        public Dictionary<string, string> LocalizedText { get; set; }
    }
}
