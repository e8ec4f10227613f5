using System;

namespace Dranera.PocketTroopers.Common.Utils
{
    /// <summary>
    /// Orders the player ranks as the enum declares them, from Recruit up.
    /// </summary>
    public static class PlayerRankUtils
    {
        private static readonly PlayerRank[] Ranks = (PlayerRank[])Enum.GetValues(typeof(PlayerRank));

        /// <summary>
        /// The lowest rank.
        /// </summary>
        public static PlayerRank First()
        {
            return Ranks[0];
        }

        /// <summary>
        /// True when <paramref name="rank"/> is lower than <paramref name="other"/>.
        /// </summary>
        public static bool IsLessThan(PlayerRank rank, PlayerRank other)
        {
            return rank < other;
        }

        /// <summary>
        /// True for the highest rank.
        /// </summary>
        public static bool IsLast(this PlayerRank rank)
        {
            return rank == Ranks[Ranks.Length - 1];
        }

        /// <summary>
        /// The rank above this one; the highest rank is its own next rank.
        /// </summary>
        public static PlayerRank Next(this PlayerRank rank)
        {
            int index = Array.IndexOf(Ranks, rank);
            return index < Ranks.Length - 1 ? Ranks[index + 1] : rank;
        }
    }
}
