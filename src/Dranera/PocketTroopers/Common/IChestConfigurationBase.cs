using System;

namespace Dranera.PocketTroopers.Common
{
    /// <summary>
    /// The configuration of the chest providers, looked up by provider id.
    /// </summary>
    public interface IChestConfigurationBase
    {
        /// <summary>
        /// The number of chests the provider gives at once.
        /// </summary>
        int GetChestCount(string chestProviderId);

        /// <summary>
        /// What a chest costs when it is not free.
        /// </summary>
        PlayerResource GetPaidChestPrice(string chestProviderId);

        /// <summary>
        /// How long a limited paid chest stays on offer.
        /// </summary>
        TimeSpan GetLimitedPaidChestAvailabilityInterval(string chestProviderId);

        /// <summary>
        /// How long after taking a limited free chest the next one must be paid for.
        /// </summary>
        TimeSpan GetLimitedFreeChestPaidTimeout(string chestProviderId);

        /// <summary>
        /// The free chests the provider gives each day.
        /// </summary>
        int GetDailyLimitForFreeChest(string chestProviderId);
    }
}
