/// <summary>
/// Tells the player that the reward of a finished VIP campaign stage was collected for them.
/// </summary>
public sealed class VipCampaignAutoCollectedRewardMessage : ServerInboxMessage
{
    public VipCampaignAutoCollectedRewardMessage(Inbox inbox, Player player, IPlayerComponent playerComponent, VipCampaignAutoCollectedRewardInboxItemData data)
        : base(inbox, player, playerComponent, data.NotificationId)
    {
    }

    public string Text
    {
        get { return Loc.GetTranslation("VipCampaign", "AutoCollectedRewardMessage"); }
    }
}
