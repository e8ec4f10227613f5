namespace Dranera.PocketTroopers.Common
{
    /// <summary>
    /// The bonus of a bought gold multiplier.
    /// </summary>
    public sealed class GoldMultiplierRewardBonus : PlayerRewardBonus
    {
        public double GoldMultiplier { get; set; }
    }
}
