/*
 * Applies a VIP subscription reward by passing the stored subscription data to the player, then
 * raises Applied. The reward value is kept by the base class and not used here.
 */
using Dranera.PocketTroopers.Common;

public sealed class ApplicableVipSubscriptionReward : ApplicableReward
{
    private readonly Player player;
    private readonly VipSubscriptionData vipSubscriptionData;

    public ApplicableVipSubscriptionReward(Player player, PlayerReward rewardValue, VipSubscriptionData vipSubscriptionData) : base(rewardValue)
    {
        this.player = player;
        this.vipSubscriptionData = vipSubscriptionData;
    }

    public override void Apply()
    {
        player.SetAndUpdateVipSubscriptionFromReward(vipSubscriptionData);
        OnApplied();
    }
}
