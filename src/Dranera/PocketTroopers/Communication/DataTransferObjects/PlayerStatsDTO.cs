namespace Dranera.PocketTroopers.Communication.DataTransferObjects
{
    /// <summary>
    /// Another player's public stats.
    /// </summary>
    public class PlayerStatsDTO
    {
        /// <summary>
        /// The player id.
        /// </summary>
        public string PlayerId { get; set; }

        /// <summary>
        /// The army name.
        /// </summary>
        public string PlayerName { get; set; }

        /// <summary>
        /// The VK id, null if none.
        /// </summary>
        public string VkId { get; set; }

        /// <summary>
        /// The Facebook id, null if none.
        /// </summary>
        public string FacebookId { get; set; }

        /// <summary>
        /// The Game Center id, null if none.
        /// </summary>
        public string GameCenterId { get; set; }

        /// <summary>
        /// The Google Play id, null if none.
        /// </summary>
        public string GoogleId { get; set; }

        /// <summary>
        /// The number of battles won.
        /// </summary>
        public int BattlesWon { get; set; }

        /// <summary>
        /// The id of the player's next campaign mission.
        /// </summary>
        public string CampaignMissionId { get; set; }

        /// <summary>
        /// The player's country.
        /// </summary>
        public string Country { get; set; }

        /// <summary>
        /// The game rating.
        /// </summary>
        public int GameRating { get; set; }
    }
}
