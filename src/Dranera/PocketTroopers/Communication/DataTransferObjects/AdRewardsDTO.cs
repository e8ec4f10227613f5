using System.Collections.Generic;

namespace Dranera.PocketTroopers.Communication.DataTransferObjects
{
    /// <summary>
    /// The rewards for watching ads.
    /// </summary>
    public class AdRewardsDTO
    {
        /// <summary>
        /// The rewards.
        /// </summary>
        public List<AdRewardDTO> Rewards { get; set; }
    }
}
