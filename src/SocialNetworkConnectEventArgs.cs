/*
 * Adds social connection data to the player resources args, with money and skill points passed to
 * the base.
 */
using Dranera.PocketTroopers.Common;

public sealed class SocialNetworkConnectEventArgs : PlayerResourcesEventArgs
{
	public SocialNetworkConnectEventArgs(Money money, int skillPoints, SocialConnectionData socialConnectionData) : base(money, skillPoints)
	{
		SocialConnectionData = socialConnectionData;
	}

	public SocialConnectionData SocialConnectionData { get; private set; }
}
