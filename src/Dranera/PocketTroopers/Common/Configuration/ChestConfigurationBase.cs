/*
 * Looks up a chest provider's settings by id in the configuration given to the constructor, and
 * returns one field of them from each public method. Every public getter goes through
 * GetChestProviderConfig, so each one throws ArgumentException for an id that no provider has.
 * Subclasses can use the same protected lookup to read other fields.
 */
using System;
using System.Linq;

namespace Dranera.PocketTroopers.Common.Configuration
{
    /// <summary>
    /// Answers chest questions from the chest providers of a <see cref="ClientConfig"/>.
    /// </summary>
    public abstract class ChestConfigurationBase : IChestConfigurationBase
    {
        /// <summary>
        /// Only the reference is stored, so later changes to the configuration's provider list show
        /// up in later lookups.
        /// </summary>
        private readonly ClientConfig config;

        protected ChestConfigurationBase(ClientConfig config)
        {
            this.config = config;
        }

        public int GetChestCount(string chestProviderId)
        {
            return this.GetChestProviderConfig(chestProviderId).ChestCount;
        }

        public PlayerResource GetPaidChestPrice(string chestProviderId)
        {
            return this.GetChestProviderConfig(chestProviderId).PaidChestPrice;
        }

        public TimeSpan GetLimitedPaidChestAvailabilityInterval(string chestProviderId)
        {
            return this.GetChestProviderConfig(chestProviderId).LimitedPaidChestAvailabilityInterval;
        }

        public TimeSpan GetLimitedFreeChestPaidTimeout(string chestProviderId)
        {
            return this.GetChestProviderConfig(chestProviderId).LimitedFreeChestPaidTimeout;
        }

        public int GetDailyLimitForFreeChest(string chestProviderId)
        {
            return this.GetChestProviderConfig(chestProviderId).DailyLimitForFreeChest;
        }

        /// <summary>
        /// The provider's configuration; an unknown id throws.
        /// </summary>
        protected ChestProviderConfig GetChestProviderConfig(string chestProviderId)
        {
            // Ids are compared with string equality, so they must match exactly, including case.
            // When two providers share an id, the first one in the list wins.
            ChestProviderConfig providerConfig = this.config.ChestProvidersConfig.FirstOrDefault(item => item.Id == chestProviderId);
            if (providerConfig == null)
            {
                throw new ArgumentException(string.Format("There is no chest provider with id {0} in the configuration.", chestProviderId));
            }

            return providerConfig;
        }
    }
}
