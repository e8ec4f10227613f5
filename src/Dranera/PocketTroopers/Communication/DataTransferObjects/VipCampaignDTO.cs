using System.Collections.Generic;

namespace Dranera.PocketTroopers.Communication.DataTransferObjects
{
    /// <summary>
    /// A VIP campaign and its stages.
    /// </summary>
    public class VipCampaignDTO
    {
        /// <summary>
        /// The VIP campaign id.
        /// </summary>
        public string Id { get; set; }

        /// <summary>
        /// The stages of the campaign.
        /// </summary>
        public List<VipCampaignStageDTO> Stages { get; set; }

        /// <summary>
        /// The VIP subscription given for completing the campaign.
        /// </summary>
        public string BonusVipSubscriptionId { get; set; }
    }
}
