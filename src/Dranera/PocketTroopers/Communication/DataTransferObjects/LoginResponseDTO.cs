using Dranera.PocketTroopers.Common.Configuration;

namespace Dranera.PocketTroopers.Communication.DataTransferObjects
{
    /// <summary>
    /// The answer to a login.
    /// </summary>
    public class LoginResponseDTO
    {
        /// <summary>
        /// The player.
        /// </summary>
        public PlayerDTO Player { get; set; }

        /// <summary>
        /// The game configuration; null when the client's copy is up to date.
        /// </summary>
        public ClientConfig Config { get; set; }

        /// <summary>
        /// Whether the login switched to another account.
        /// </summary>
        public bool IsAccountChanged { get; set; }

        /// <summary>
        /// The number of new battle reports.
        /// </summary>
        public int AttackedNotifications { get; set; }

        /// <summary>
        /// The number of new inbox notifications.
        /// </summary>
        public int InboxNotifications { get; set; }

        /// <summary>
        /// The number of new social inbox notifications.
        /// </summary>
        public int SocialInboxNotifications { get; set; }
    }
}
