using System;
using Dranera.PocketTroopers.Common;

namespace Dranera.PocketTroopers.Communication.DataTransferObjects
{
    /// <summary>
    /// A reward for watching ads and when it can next be taken.
    /// </summary>
    public class AdRewardDTO
    {
        /// <summary>
        /// The reward.
        /// </summary>
        public AdRewardName Name { get; set; }

        /// <summary>
        /// When the reward is next available.
        /// </summary>
        public DateTime NextAvailableAt { get; set; }
    }
}
