/// <summary>
/// Progress state of a campaign mission: locked, current or done.
/// </summary>
public enum CampaignMissionState
{
	Locked,
	Current,
	Done
}
