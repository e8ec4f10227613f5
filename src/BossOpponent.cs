using Dranera.PocketTroopers.Common;

/// <summary>
/// A boss the player can attack until its timer runs out.
/// </summary>
public sealed class BossOpponent : Runnable
{
    public BossOpponent(MissionSummary mission, QuickTimer timer)
        : base(timer)
    {
        this.Mission = mission;
    }

    /// <summary>
    /// Gets the boss mission.
    /// </summary>
    public MissionSummary Mission { get; private set; }
}
