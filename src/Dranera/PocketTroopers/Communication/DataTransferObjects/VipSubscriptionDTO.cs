using Dranera.PocketTroopers.Common;

namespace Dranera.PocketTroopers.Communication.DataTransferObjects
{
    /// <summary>
    /// The player's VIP subscription.
    /// </summary>
    public class VipSubscriptionDTO
    {
        /// <summary>
        /// The subscription id.
        /// </summary>
        public string Id { get; set; }

        /// <summary>
        /// The time left until the subscription ends.
        /// </summary>
        public QuickTimer Timer { get; set; }
    }
}
