using System;

namespace Dranera.PocketTroopers.Common.Configuration
{
    /// <summary>
    /// A chest provider of the shop: the quality and number of its chests, their price and the
    /// limits of its free and limited chests.
    /// </summary>
    public sealed class ChestProviderConfig
    {
        public string Id { get; set; }

        public ChestQuality ChestQuality { get; set; }

        public int ChestCount { get; set; }

        public PlayerResource PaidChestPrice { get; set; }

        public TimeSpan LimitedPaidChestAvailabilityInterval { get; set; }

        public TimeSpan LimitedFreeChestPaidTimeout { get; set; }

        public int DailyLimitForFreeChest { get; set; }
    }
}
