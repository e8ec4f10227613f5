using System.Collections.Generic;

namespace Dranera.PocketTroopers.Communication.DataTransferObjects
{
    /// <summary>
    /// The player's VIP campaigns.
    /// </summary>
    public class VipCampaignProgressDTO
    {
        /// <summary>
        /// Whether the VIP campaigns were started for the player.
        /// </summary>
        public bool IsInitialized { get; set; }

        /// <summary>
        /// The VIP campaigns.
        /// </summary>
        public List<VipCampaignDTO> VipCampaigns { get; set; }

        /// <summary>
        /// The number of VIP campaigns.
        /// </summary>
        public int Count { get; set; }

        /// <summary>
        /// The version of the VIP campaign missions the server holds.
        /// </summary>
        public long MissionsVersion { get; set; }

        /// <summary>
        /// The VIP campaign missions; null when the client's copy is up to date.
        /// </summary>
        public List<MissionSummaryDTO> Missions { get; set; }
    }
}
