using System.Collections.Generic;

namespace Dranera.PocketTroopers.Communication.DataTransferObjects
{
    /// <summary>
    /// The player's progress in the campaign.
    /// </summary>
    public class CampaignProgressDTO
    {
        /// <summary>
        /// The name of the current campaign.
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Whether the campaign is completed.
        /// </summary>
        public bool IsCompleted { get; set; }

        /// <summary>
        /// The id of the next campaign mission.
        /// </summary>
        public string MissionId { get; set; }

        /// <summary>
        /// The version of the campaign missions the server holds.
        /// </summary>
        public long MissionsVersion { get; set; }

        /// <summary>
        /// The campaign missions; null when the client's copy is up to date.
        /// </summary>
        public List<MissionSummaryDTO> Missions { get; set; }
    }
}
