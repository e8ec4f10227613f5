namespace Dranera.PocketTroopers.Common
{
    /// <summary>
    /// The kind of reward of a VIP campaign stage; it picks the chest icon.
    /// </summary>
    public enum VipCampaignStageRewardType
    {
        Simple,
        Improved,
        AmplifiedCash,
        AmplifiedGold,
        GoldRandom,
        Conservative,
        Bonus
    }
}
