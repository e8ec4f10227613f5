namespace Dranera.PocketTroopers.Common
{
    /// <summary>
    /// The bonus of the player's rank.
    /// </summary>
    public sealed class PlayerRankRewardBonus : PlayerRewardBonus
    {
        public PlayerRank PlayerRank { get; set; }
    }
}
