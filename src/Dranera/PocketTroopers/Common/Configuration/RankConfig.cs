namespace Dranera.PocketTroopers.Common.Configuration
{
    /// <summary>
    /// A player rank: the game rating that reaches it and the money a won battle gives at it.
    /// </summary>
    public sealed class RankConfig
    {
        public PlayerRank Rank { get; set; }

        public int GameRating { get; set; }

        public Money MoneyRewardBase { get; set; }
    }
}
