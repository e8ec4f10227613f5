namespace Dranera.PocketTroopers.Common.Configuration
{
    /// <summary>
    /// The amount of a reward for watching an advertisement.
    /// </summary>
    public sealed class AdRewardConfig
    {
        public AdRewardName Name { get; set; }

        public double AdRewardAmount { get; set; }
    }
}
