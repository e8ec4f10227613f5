/*
 * Event arguments for a name change, carrying the new name alongside money and skill points.
 */
using Dranera.PocketTroopers.Common;

public sealed class PlayerNameChangedEventArgs : PlayerResourcesEventArgs
{
	public PlayerNameChangedEventArgs(Money money, int skillPoints, string name) : base(money, skillPoints)
	{
		Name = name;
	}

	public string Name { get; private set; }
}
