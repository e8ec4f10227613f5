using Dranera.PocketTroopers.Common;

/// <summary>
/// The reward of a VIP campaign stage and the kind of chest it is shown in.
/// </summary>
public sealed class VipCampaignStageReward
{
    public VipCampaignStageReward(PlayerReward reward, VipCampaignStageRewardType rewardType)
    {
        Reward = reward;
        RewardType = rewardType;
    }

    public PlayerReward Reward { get; private set; }

    public VipCampaignStageRewardType RewardType { get; private set; }
}
