using System;

namespace Dranera.PocketTroopers.Common.Configuration
{
    /// <summary>
    /// A VIP subscription: its prices, how long it lasts and the extra trainers it gives.
    /// </summary>
    public sealed class VipSubscriptionConfig
    {
        public string Id { get; set; }

        public Money RegularPrice { get; set; }

        public Money DiscountPrice { get; set; }

        public double DiscountValuePercent { get; set; }

        public TimeSpan Duration { get; set; }

        /// <summary>
        /// The soldiers that can train at once on top of the gym's capacity.
        /// </summary>
        public int GymExtraCapacity { get; set; }
    }
}
