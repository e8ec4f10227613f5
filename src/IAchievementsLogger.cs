/*
 * Logs player-rank achievements, shows them, and reports whether logging is available.
 */
using Dranera.PocketTroopers.Common;

public interface IAchievementsLogger
{
    bool IsLoggerAvailable { get; }

    void LogPlayerRankAchievement(PlayerRank playerRank);
    void ShowAchievements();
}
