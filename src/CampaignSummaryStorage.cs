using System.Collections.Generic;
using Dranera.PocketTroopers.Communication.DataTransferObjects;

/// <summary>
/// Keeps the campaign missions, in campaign order.
/// </summary>
public sealed class CampaignSummaryStorage : ConfigurationStorage<MissionsSource<MissionSummaryDTO>, List<MissionSummary>, long>
{
    /// <summary>
    /// The version reported while no valid missions are stored, so the server sends them.
    /// </summary>
    private const long InvalidVersion = -1;

    public CampaignSummaryStorage()
        : base(InvalidVersion, "campaign_missions.json")
    {
    }

    protected override List<MissionSummary> InitializeEntity(MissionsSource<MissionSummaryDTO> source)
    {
        // Nothing stored yet gives no missions rather than null.
        return source != null && source.Missions != null ? source.Missions.ToEntities() : new List<MissionSummary>();
    }

    protected override long GetSourceVersion(MissionsSource<MissionSummaryDTO> source)
    {
        return source.Version;
    }
}
