namespace Dranera.PocketTroopers.Communication.DataTransferObjects
{
    /// <summary>
    /// Tells that a friend used the player's soldier in battle.
    /// </summary>
    public class FriendSoldierHelpNotificationDTO : NotificationDTO
    {
        /// <summary>
        /// The friend's VK id, null if none.
        /// </summary>
        public string ConsumerVkId { get; set; }

        /// <summary>
        /// The friend's Facebook id, null if none.
        /// </summary>
        public string ConsumerFacebookId { get; set; }

        /// <summary>
        /// The friend's Game Center id, null if none.
        /// </summary>
        public string ConsumerGameCenterId { get; set; }

        /// <summary>
        /// The friend's Google Play id, null if none.
        /// </summary>
        public string ConsumerGoogleId { get; set; }

        /// <summary>
        /// The friend's game rating.
        /// </summary>
        public int ConsumerGameRating { get; set; }

        /// <summary>
        /// The skill points the player gets.
        /// </summary>
        public int SkillPointsReward { get; set; }
    }
}
