namespace Dranera.PocketTroopers.Common
{
    /// <summary>
    /// A player on a ladder leaderboard and how far he got.
    /// </summary>
    public sealed class LadderParticipantStats
    {
        public string PlayerId { get; set; }

        public string PlayerName { get; set; }

        /// <summary>
        /// The ladder level the player reached.
        /// </summary>
        public int LadderLevel { get; set; }

        public int LadderBattlesCount { get; set; }
    }
}
