/*
 * VIP campaign progress: an initialized flag, the campaign list and a count, all set at
 * construction.
 */
using System.Collections.Generic;

public sealed class VipCampaignProgressData
{
	public VipCampaignProgressData(bool isInitialized, IList<VipCampaign> vipCampaigns, int count)
	{
		IsInitialized = isInitialized;
		VipCampaigns = vipCampaigns;
		Count = count;
	}

	public bool IsInitialized { get; private set; }

	public IList<VipCampaign> VipCampaigns { get; private set; }

	/// <summary>
	/// Passed in separately; nothing here keeps it equal to the length of VipCampaigns.
	/// </summary>
	public int Count { get; private set; }
}
