using System.Collections.Generic;
using Dranera.PocketTroopers.Communication.DataTransferObjects;

/// <summary>
/// Keeps the bosses the player can attack.
/// </summary>
public sealed class BossesSummaryStorage : ConfigurationStorage<MissionsSource<BossOpponentDTO>, List<BossOpponent>, long>
{
    /// <summary>
    /// The version reported while no valid missions are stored, so the server sends them.
    /// </summary>
    private const long InvalidVersion = -1;

    public BossesSummaryStorage()
        : base(InvalidVersion, "bosses_missions.json")
    {
    }

    protected override List<BossOpponent> InitializeEntity(MissionsSource<BossOpponentDTO> source)
    {
        // Nothing stored yet gives no missions rather than null.
        return source != null && source.Missions != null ? source.Missions.ToEntities() : new List<BossOpponent>();
    }

    protected override long GetSourceVersion(MissionsSource<BossOpponentDTO> source)
    {
        return source.Version;
    }
}
