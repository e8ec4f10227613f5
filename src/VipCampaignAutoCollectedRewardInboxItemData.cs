/// <summary>
/// Collectible inbox entry that only records the notification id of an automatically collected VIP
/// campaign reward.
/// </summary>
public sealed class VipCampaignAutoCollectedRewardInboxItemData : InboxItemData
{
	public VipCampaignAutoCollectedRewardInboxItemData(string notificationId)
		: base(true)
	{
		NotificationId = notificationId;
	}

	public string NotificationId { get; private set; }
}
