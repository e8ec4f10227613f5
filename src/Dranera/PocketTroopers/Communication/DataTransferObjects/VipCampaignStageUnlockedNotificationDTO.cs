namespace Dranera.PocketTroopers.Communication.DataTransferObjects
{
    /// <summary>
    /// Tells that a VIP campaign stage was unlocked.
    /// </summary>
    public class VipCampaignStageUnlockedNotificationDTO : NotificationDTO
    {
    }
}
