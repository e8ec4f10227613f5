using System.Collections.Generic;
using Dranera.PocketTroopers.Communication.DataTransferObjects;

/// <summary>
/// Keeps the ladders open to the player; each ladder opponent loads its leaderboard through the ladder component.
/// </summary>
public sealed class LadderSummaryStorage : ConfigurationStorage<MissionsSource<LadderOpponentDTO>, List<LadderOpponent>, long>
{
    /// <summary>
    /// The version reported while no valid missions are stored, so the server sends them.
    /// </summary>
    private const long InvalidVersion = -1;

    private readonly ILadderComponent ladderComponent;

    public LadderSummaryStorage(ILadderComponent ladderComponent)
        : base(InvalidVersion, "ladder_missions.json")
    {
        this.ladderComponent = ladderComponent;
    }

    protected override List<LadderOpponent> InitializeEntity(MissionsSource<LadderOpponentDTO> source)
    {
        // Nothing stored yet gives no missions rather than null.
        return source != null && source.Missions != null ? source.Missions.ToEntities(this.ladderComponent) : new List<LadderOpponent>();
    }

    protected override long GetSourceVersion(MissionsSource<LadderOpponentDTO> source)
    {
        return source.Version;
    }
}
