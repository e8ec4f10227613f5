using System.Collections.Generic;
using Dranera.PocketTroopers.Common;

namespace Dranera.PocketTroopers.Communication.DataTransferObjects
{
    /// <summary>
    /// The answer to collecting a reward.
    /// </summary>
    public class CollectRewardOperationDTO : PlayerResourcesDTO
    {
        /// <summary>
        /// The rewards collected.
        /// </summary>
        public List<PlayerReward> Rewards { get; set; }

        /// <summary>
        /// The arsenal after the operation.
        /// </summary>
        public ArsenalDTO Arsenal { get; set; }

        /// <summary>
        /// The VIP subscription after the operation, null if none.
        /// </summary>
        public VipSubscriptionDTO VipSubscription { get; set; }
    }
}
