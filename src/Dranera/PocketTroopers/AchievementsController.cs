namespace Dranera.PocketTroopers
{
    using System.Collections.Generic;

    using Dranera.PocketTroopers.Common;

    /// <summary>
    /// Reports the player's achievements (the ranks reached) to the achievement services of the
    /// platform; a service that is not available is skipped.
    /// </summary>
    public sealed class AchievementsController
    {
        private readonly List<IAchievementsLogger> achievementsLoggers = new List<IAchievementsLogger>();

        /// <summary>
        /// Adds an achievement service.
        /// </summary>
        public void AddLogger(IAchievementsLogger achievementsLogger)
        {
            this.achievementsLoggers.Add(achievementsLogger);
        }

        /// <summary>
        /// Reports a rank the player reached.
        /// </summary>
        public void LogPlayerRank(PlayerRank playerRank)
        {
            foreach (var achievementsLogger in this.achievementsLoggers)
            {
                if (achievementsLogger.IsLoggerAvailable)
                {
                    achievementsLogger.LogPlayerRankAchievement(playerRank);
                }
            }
        }
    }
}
