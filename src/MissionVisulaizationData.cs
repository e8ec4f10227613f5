using System.Collections.Generic;

/// <summary>
/// What the mission briefing shows: the selected mission, the other missions the player can
/// switch to (farm and VIP campaign missions), and who starts the battle.
/// </summary>
public sealed class MissionVisulaizationData
{
    public MissionVisulaizationData(IBattleInitiator battleInitiator, MissionSummary selectedMission, IList<MissionSummary> allMissions, MissionType missionType)
    {
        this.BattleInitiator = battleInitiator;
        this.SelectedMission = selectedMission;
        this.CanHaveMultipleAvailableMissions = allMissions != null;
        this.AllMissions = allMissions ?? new List<MissionSummary> { selectedMission };
        this.MissionType = missionType;
    }

    public IBattleInitiator BattleInitiator { get; private set; }

    /// <summary>
    /// Gets or sets the mission shown.
    /// </summary>
    public MissionSummary SelectedMission { get; set; }

    /// <summary>
    /// Gets the missions the player can switch to (only the selected one for a campaign or a boss).
    /// </summary>
    public IList<MissionSummary> AllMissions { get; private set; }

    /// <summary>
    /// Gets a value indicating whether the player can switch between missions.
    /// </summary>
    public bool CanHaveMultipleAvailableMissions { get; private set; }

    public MissionType MissionType { get; private set; }
}
