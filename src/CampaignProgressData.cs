/*
 * Holds a campaign name, whether it is completed, and a mission id string.
 */
using Dranera.PocketTroopers.Common;

public class CampaignProgressData
{
	public CampaignProgressData() { }

	public string Name { get; set; }

	public bool IsCompleted { get; set; }

	public string MissionId { get; set; }
}
