namespace Dranera.PocketTroopers.Communication.DataTransferObjects
{
    /// <summary>
    /// Tells that a VIP campaign reward was collected for the player.
    /// </summary>
    public class VipCampaignAutoCollectedRewardNotificationDTO : NotificationDTO
    {
    }
}
