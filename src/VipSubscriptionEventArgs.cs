/*
 * Adds VIP subscription data to the player resources args, with balance and skill points passed to
 * the base.
 */
using Dranera.PocketTroopers.Common;

public class VipSubscriptionEventArgs : PlayerResourcesEventArgs
{
	public VipSubscriptionEventArgs(Money balance, int skillPoints, VipSubscriptionData vipSubscriptionData) : base(balance, skillPoints)
	{
		VipSubscriptionData = vipSubscriptionData;
	}

	public VipSubscriptionData VipSubscriptionData { get; private set; }
}
