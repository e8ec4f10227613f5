using System.Collections.Generic;
using Dranera.PocketTroopers;
using Dranera.PocketTroopers.Common;

/// <summary>
/// The story campaign: its missions in order, and the one the player has to win next. The
/// server picks the mission, so starting a battle needs no selection.
/// </summary>
public sealed class Campaign : MissionBattleLauncher
{
    private readonly CampaignSummaryStorage storage;

    private readonly ICampaignComponent campaignComponent;

    public Campaign(Game game, CampaignSummaryStorage storage, ICampaignComponent campaignComponent)
        : base(game, campaignComponent)
    {
        this.storage = storage;
        this.campaignComponent = campaignComponent;
    }

    /// <summary>
    /// Gets a value indicating whether the progress arrived from the server.
    /// </summary>
    public bool IsInitialized { get; private set; }

    /// <summary>
    /// Gets the localization key of the campaign name.
    /// </summary>
    public string Name { get; private set; }

    /// <summary>
    /// Gets a value indicating whether every mission is won.
    /// </summary>
    public bool IsCompleted { get; private set; }

    /// <summary>
    /// Gets the id of the mission to win next (the last one once the campaign is completed).
    /// </summary>
    public string CurrentMissionId { get; private set; }

    /// <summary>
    /// Gets the position of the current mission in the campaign.
    /// </summary>
    public int CurrentMissionIndex
    {
        get { return System.Math.Max(0, this.Missions.FindIndex(mission => mission != null && mission.Id == this.CurrentMissionId)); }
    }

    public string CurrentMissionName
    {
        get { return this.GetMission(this.CurrentMissionIndex).Name; }
    }

    public int MissionsCount
    {
        get { return this.Missions.Count; }
    }

    protected override BattleType BattleType
    {
        get { return BattleType.Campaign; }
    }

    private List<MissionSummary> Missions
    {
        get { return this.storage.Entity; }
    }

    /// <summary>
    /// Gets the mission at a position of the campaign.
    /// </summary>
    public MissionSummary GetMission(int index)
    {
        return this.Missions[index];
    }

    public void UpdateData(CampaignProgressData campaignProgressData)
    {
        this.Name = campaignProgressData.Name;
        this.IsCompleted = campaignProgressData.IsCompleted;
        this.CurrentMissionId = campaignProgressData.MissionId;
        this.IsInitialized = true;
    }

    public override void InitiateBattle()
    {
        var operation = this.campaignComponent.InitiateMission();
        operation.Succeeded += this.InitiateOperation_Succeeded;
        operation.InitiateBattleError += this.OnInitiateBattleError;
        operation.Send();
    }
}
