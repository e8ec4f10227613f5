/*
 * Adds a soldier's data to the player resources args. The money balance and skill points go to the
 * base.
 */
using Dranera.PocketTroopers.Common;

public class SoldierOperationEventArgs : PlayerResourcesEventArgs 
{
	public SoldierOperationEventArgs(SoldierData soldierData, Money moneyBalance, int skillPoints) : base(moneyBalance, skillPoints)
	{
		SoldierData = soldierData;
	}

    public SoldierData SoldierData { get; private set; }
}
