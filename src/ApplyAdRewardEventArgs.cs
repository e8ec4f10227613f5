/*
 * Event arguments that carry the player's money and skill points, plus the ad rewards passed in,
 * stored as given.
 */
using System.Collections.Generic;
using Dranera.PocketTroopers.Common;

public class ApplyAdRewardEventArgs : PlayerResourcesEventArgs
{
	public ApplyAdRewardEventArgs(Money money, int skillPoints, IEnumerable<AdRewardData> rewards) : base(money, skillPoints)
	{
		AdRewards = rewards;
	}

	public IEnumerable<AdRewardData> AdRewards { get; private set; }
}
