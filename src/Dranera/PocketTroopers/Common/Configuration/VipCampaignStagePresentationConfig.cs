namespace Dranera.PocketTroopers.Common.Configuration
{
    /// <summary>
    /// The kind of reward that a stage of a VIP campaign shows.
    /// </summary>
    public sealed class VipCampaignStagePresentationConfig
    {
        public string VipCampaignId { get; set; }

        public string StageId { get; set; }

        public VipCampaignStageRewardType RewardType { get; set; }
    }
}
