/// <summary>
/// Tells the player that a new stage of the VIP campaign is open.
/// </summary>
public sealed class VipCampaignStageUnlockedMessage : ServerInboxMessage
{
    public VipCampaignStageUnlockedMessage(Inbox inbox, Player player, IPlayerComponent playerComponent, VipCampaignStageUnlockedInboxData data)
        : base(inbox, player, playerComponent, data.NotificationId)
    {
    }
}
