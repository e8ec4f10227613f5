using System;

namespace Dranera.PocketTroopers.Communication.DataTransferObjects
{
    /// <summary>
    /// A provider that gives a free chest once in a while.
    /// </summary>
    public class LimitedFreeChestProviderDTO : ChestProviderDTO
    {
        /// <summary>
        /// When the last free chest was collected.
        /// </summary>
        public DateTime LastFreeCollectedAt { get; set; }
    }
}
