using System;
using Dranera.PocketTroopers.Common;

/// <summary>
/// A ladder: a tournament mission open until its timer runs out, for players of a rank at least;
/// it stays visible to its participants a while after it finished. Its leaderboard is loaded on
/// demand.
/// </summary>
public sealed class LadderOpponent : Runnable
{
    private readonly ILadderComponent ladderComponent;

    private readonly TimeSpan visibilityTimeout;

    public LadderOpponent(
        string id,
        string name,
        int level,
        int battlesCount,
        MissionSummary mission,
        PlayerRank requiredStartRank,
        QuickTimer timer,
        ILadderComponent ladderComponent,
        TimeSpan visibilityTimeout)
        : base(timer)
    {
        this.Id = id;
        this.NameLocalizationKey = name;
        this.Level = level;
        this.BattlesCount = battlesCount;
        this.Mission = mission;
        this.RequiredStartRank = requiredStartRank;
        this.ladderComponent = ladderComponent;
        this.visibilityTimeout = visibilityTimeout;
        this.ProcessCompleted += this.LadderOpponent_ProcessCompleted;
    }

    /// <summary>
    /// Occurs when the ladder finished.
    /// </summary>
    public event Action<LadderOpponent> Expire;

    /// <summary>
    /// Occurs when the leaderboard of the ladder is loaded.
    /// </summary>
    public event Action<LadderLeaderboardsData> LeaderboardsLoaded;

    public string Id { get; private set; }

    /// <summary>
    /// Gets the localization key of the ladder name.
    /// </summary>
    public string NameLocalizationKey { get; private set; }

    public int Level { get; private set; }

    /// <summary>
    /// Gets how many battles the player fought in the ladder.
    /// </summary>
    public int BattlesCount { get; private set; }

    public MissionSummary Mission { get; private set; }

    public PlayerRank RequiredStartRank { get; private set; }

    /// <summary>
    /// Gets a value indicating whether the ladder is open.
    /// </summary>
    public bool IsActive
    {
        get { return this.IsInProgress; }
    }

    /// <summary>
    /// Gets a value indicating whether the player fought in the ladder.
    /// </summary>
    public bool IsParticipant
    {
        get { return this.BattlesCount > 0; }
    }

    /// <summary>
    /// Gets a value indicating whether the ladder is shown: while open, and to its participants
    /// until the visibility timeout after it finished.
    /// </summary>
    public bool IsVisible
    {
        get { return this.IsActive || (this.IsParticipant && -this.TimeRemaining < this.visibilityTimeout); }
    }

    /// <summary>
    /// Loads the leaderboard of the ladder.
    /// </summary>
    public void RequestLeaderboard()
    {
        var operation = this.ladderComponent.GetLeaderboard(this.Id);
        operation.Succeeded += this.GetLeaderboardOperation_Succeeded;
        operation.Send();
    }

    private void GetLeaderboardOperation_Succeeded(LadderLeaderboardReceivedEventArgs e)
    {
        var handler = this.LeaderboardsLoaded;
        if (handler != null)
        {
            handler(e.Leaderboard);
        }
    }

    private void LadderOpponent_ProcessCompleted(Runnable runnable)
    {
        var handler = this.Expire;
        if (handler != null)
        {
            handler(this);
        }
    }
}
