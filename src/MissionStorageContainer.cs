/// <summary>
/// Holds the device copies of the missions of every kind, so that login and registration can
/// tell the server which versions the client has.
/// </summary>
public sealed class MissionStorageContainer
{
    /// <summary>
    /// Takes one storage for each of the MissionType kinds Campaign, Farm, Boss, Ladder and
    /// VipCampaign; Pvp and Class have no storage here.
    /// </summary>
    public MissionStorageContainer(
        CampaignSummaryStorage campaignSummaryStorage,
        FarmSummaryStorage farmSummaryStorage,
        BossesSummaryStorage bossesSummaryStorage,
        LadderSummaryStorage ladderSummaryStorage,
        VipCampaignSummaryStorage vipCampaignSummaryStorage)
    {
        // All five storages are checked before any is stored, and none of them may be null.
        AssertUtils.NotNull(campaignSummaryStorage, "campaignSummaryStorage");
        AssertUtils.NotNull(farmSummaryStorage, "farmSummaryStorage");
        AssertUtils.NotNull(bossesSummaryStorage, "bossesSummaryStorage");
        AssertUtils.NotNull(ladderSummaryStorage, "ladderSummaryStorage");
        AssertUtils.NotNull(vipCampaignSummaryStorage, "vipCampaignSummaryStorage");
        // The setters are private and only this constructor assigns them, so a container keeps the
        // same five storages for its whole life.
        CampaignSummaryStorage = campaignSummaryStorage;
        FarmSummaryStorage = farmSummaryStorage;
        BossesSummaryStorage = bossesSummaryStorage;
        LadderSummaryStorage = ladderSummaryStorage;
        VipCampaignSummaryStorage = vipCampaignSummaryStorage;
    }

    /// <summary>
    /// A new mission kind needs its own constructor parameter, null check, assignment and property
    /// here.
    /// </summary>
    public CampaignSummaryStorage CampaignSummaryStorage { get; private set; }

    public FarmSummaryStorage FarmSummaryStorage { get; private set; }

    public BossesSummaryStorage BossesSummaryStorage { get; private set; }

    public LadderSummaryStorage LadderSummaryStorage { get; private set; }

    public VipCampaignSummaryStorage VipCampaignSummaryStorage { get; private set; }
}
