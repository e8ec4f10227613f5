namespace Dranera.PocketTroopers.Communication.DataTransferObjects
{
    /// <summary>
    /// The answer to buying or synchronizing a VIP subscription.
    /// </summary>
    public class BuyVipSubscriptionResponseDTO : PlayerResourcesDTO
    {
        /// <summary>
        /// The VIP subscription, null if none.
        /// </summary>
        public VipSubscriptionDTO VipSubscription { get; set; }
    }
}
