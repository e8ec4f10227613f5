using System.Linq;
using Dranera.PocketTroopers;

/// <summary>
/// A mission of a VIP campaign stage. Its summary comes from the VIP campaign missions the
/// device keeps; a mission the device has no summary of yet is upcoming.
/// </summary>
public sealed class VipCampaignMission
{
    public VipCampaignMission(string id, bool isCompleted)
    {
        this.Id = id;
        this.IsCompleted = isCompleted;
    }

    public string Id { get; private set; }

    public bool IsCompleted { get; private set; }

    /// <summary>
    /// Gets the summary of the mission, or null while it is not known yet.
    /// </summary>
    public MissionSummary MissionSummary
    {
        get
        {
            var storage = GameContext.Game.MissionStorageContainer.VipCampaignSummaryStorage;
            return storage.IsReadyToUse ? storage.Entity.FirstOrDefault(mission => mission != null && mission.Id == this.Id) : null;
        }
    }

    /// <summary>
    /// Gets a value indicating whether the mission is not open yet.
    /// </summary>
    public bool IsUpcoming
    {
        get { return !this.IsCompleted && this.MissionSummary == null; }
    }

    /// <summary>
    /// Gets the localization key of the mission name.
    /// </summary>
    public string Name
    {
        get
        {
            var summary = this.MissionSummary;
            return summary != null ? summary.Name : string.Empty;
        }
    }
}
