/*
 * Settable VIP subscription: an id and its timer.
 */
using Dranera.PocketTroopers.Common;

public class VipSubscriptionData
{
	public VipSubscriptionData()
	{
		
	}

	public string Id { get; set; }

	public QuickTimer Timer { get; set; }
}
