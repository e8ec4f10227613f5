using System.Collections.Generic;
using System.Linq;

/// <summary>
/// What the mission briefing shows: the mission picked, the other missions the player may switch
/// to, the mission's type and the object that starts its battle.
/// </summary>
public sealed class MissionVisulaizationData
{
    /// <summary>
    /// Initializes the data. With no list of missions, the selected mission is the only one.
    /// </summary>
    public MissionVisulaizationData(IBattleInitiator battleInitiator, MissionSummary selectedMission, IEnumerable<MissionSummary> allMissions, MissionType missionType)
    {
        BattleInitiator = battleInitiator;
        SelectedMission = selectedMission;
        MissionType = missionType;

        var missions = allMissions != null ? allMissions.ToList() : new List<MissionSummary>();
        if (selectedMission != null && !missions.Any(m => m.Id == selectedMission.Id))
        {
            missions.Insert(0, selectedMission);
        }

        AllMissions = missions;
    }

    public IBattleInitiator BattleInitiator { get; private set; }

    /// <summary>
    /// Gets or sets the mission shown; the briefing sets it when the player switches missions.
    /// </summary>
    public MissionSummary SelectedMission { get; set; }

    public IList<MissionSummary> AllMissions { get; private set; }

    public MissionType MissionType { get; private set; }

    /// <summary>
    /// Gets a value indicating whether the player may switch between several missions.
    /// </summary>
    public bool CanHaveMultipleAvailableMissions
    {
        get { return AllMissions.Count > 1; }
    }
}
