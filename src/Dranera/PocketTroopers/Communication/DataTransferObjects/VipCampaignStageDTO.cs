using System;
using System.Collections.Generic;
using Dranera.PocketTroopers.Common;

namespace Dranera.PocketTroopers.Communication.DataTransferObjects
{
    /// <summary>
    /// A stage of a VIP campaign.
    /// </summary>
    public class VipCampaignStageDTO
    {
        /// <summary>
        /// The stage id.
        /// </summary>
        public string Id { get; set; }

        /// <summary>
        /// The missions of the stage.
        /// </summary>
        public List<VipCampaignMissionDTO> Missions { get; set; }

        /// <summary>
        /// The number of missions of the stage.
        /// </summary>
        public int MissionsCount { get; set; }

        /// <summary>
        /// The reward for the stage.
        /// </summary>
        public PlayerReward Reward { get; set; }

        /// <summary>
        /// Whether the reward was collected.
        /// </summary>
        public bool IsRewardCollected { get; set; }

        /// <summary>
        /// When the stage was completed, null if it is not.
        /// </summary>
        public DateTime? CompletedAt { get; set; }
    }
}
