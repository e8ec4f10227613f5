/*
 * Event arguments that pair arsenal data with the money and skill points held by the base resource
 * arguments.
 */
using Dranera.PocketTroopers.Common;

public class ArsenalEventArgs : PlayerResourcesEventArgs
{
	public ArsenalEventArgs(ArsenalData arsenal, Money money, int skillPoints) : base(money, skillPoints)
	{
		Arsenal = arsenal;
	}

	public ArsenalData Arsenal { get; private set; }
}
