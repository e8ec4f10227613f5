namespace Dranera.PocketTroopers
{
    using System.Collections.Generic;

    /// <summary>
    /// Reports the player's game rating to the leaderboard services of the platform whenever the
    /// rating is updated; a service that is not available is skipped.
    /// </summary>
    public sealed class LeaderboardsController
    {
        private readonly Player player;

        private readonly List<ILeaderboard> leaderboards = new List<ILeaderboard>();

        public LeaderboardsController(Player player)
        {
            AssertUtils.NotNull(player, "player");
            this.player = player;
            this.player.GameRatingUpdated += this.Player_GameRatingUpdated;
        }

        /// <summary>
        /// Adds a leaderboard service.
        /// </summary>
        public void AddLeaderboard(ILeaderboard leaderboard)
        {
            this.leaderboards.Add(leaderboard);
        }

        private void Player_GameRatingUpdated()
        {
            foreach (var leaderboard in this.leaderboards)
            {
                if (leaderboard.IsAvailable)
                {
                    leaderboard.ReportScore(this.player.GameRating);
                }
            }
        }
    }
}
