using System;

namespace Dranera.PocketTroopers.Communication.DataTransferObjects
{
    /// <summary>
    /// A provider that sells a chest once in a while.
    /// </summary>
    public class LimitedPaidChestProviderDTO : ChestProviderDTO
    {
        /// <summary>
        /// When a chest was last bought.
        /// </summary>
        public DateTime LastPurchasedAt { get; set; }
    }
}
