/*
 * Holds at most one pending VIP subscription reward for a player. AddVipReward replaces any
 * earlier one. Apply hands it to the player and clears it, so a second Apply does nothing until
 * another reward is added.
 */
using Dranera.PocketTroopers.Common;

public sealed class BattleVipRewardStorage
{
    private readonly Player player;
    private VipSubscriptionData vipSubscriptionData;

    public BattleVipRewardStorage(Player player)
    {
        this.player = player;
    }

    public bool HasVipSubscriptionReward
    {
        get { return vipSubscriptionData != null; }
    }

    public void AddVipReward(VipSubscriptionData vipSubscriptionData)
    {
        this.vipSubscriptionData = vipSubscriptionData;
    }

    public void Apply()
    {
        if (HasVipSubscriptionReward)
        {
            player.SetAndUpdateVipSubscriptionFromReward(vipSubscriptionData);
            vipSubscriptionData = null;
        }
    }
}
