/// <summary>
/// Collectible inbox entry that holds only the notification id for an unlocked VIP campaign stage.
/// </summary>
public sealed class VipCampaignStageUnlockedInboxData : InboxItemData
{
	public VipCampaignStageUnlockedInboxData(string notificationId)
		: base(true)
	{
		NotificationId = notificationId;
	}

	public string NotificationId { get; private set; }
}
