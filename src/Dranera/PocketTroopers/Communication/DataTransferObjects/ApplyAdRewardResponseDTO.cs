namespace Dranera.PocketTroopers.Communication.DataTransferObjects
{
    /// <summary>
    /// The answer to taking a reward for watching ads.
    /// </summary>
    public class ApplyAdRewardResponseDTO : PlayerResourcesDTO
    {
        /// <summary>
        /// The ad rewards after the operation.
        /// </summary>
        public AdRewardsDTO AdRewards { get; set; }
    }
}
