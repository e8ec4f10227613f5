/// <summary>
/// Reports a score to a leaderboard, shows it, and tells whether it is available.
/// </summary>
public interface ILeaderboard
{
    void ReportScore(long score);

    bool IsAvailable { get; }

    void Show();
}
