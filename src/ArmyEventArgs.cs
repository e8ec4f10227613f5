using System.Collections.Generic;
using Dranera.PocketTroopers.Common;

/// <summary>
/// Class provides notification about army events.
/// </summary>
public class ArmyEventArgs : PlayerResourcesEventArgs
{
	/// <summary>
	/// Soldiers after an army change, along with the resulting money and skill points.
	/// </summary>
	public ArmyEventArgs(IList<SoldierData> soldiers, Money money, int skillPoints) : base(money, skillPoints)
	{
		Soldiers = soldiers;
	}

	/// <summary>
	/// Gets the list of soldiers.
	/// </summary>
	public IList<SoldierData> Soldiers { get; private set; }
}
