/*
 * Soldier operation arguments that add the army-wide count of free training resets, alongside the
 * soldier, money and skill points.
 */
using Dranera.PocketTroopers.Common;

public class ResetTrainingsOperationEventArgs : SoldierOperationEventArgs
{
	public ResetTrainingsOperationEventArgs(SoldierData soldierData, Money moneyBalance, int skillPoints, int armyFreeTrainingResetsCount) :
		base(soldierData, moneyBalance, skillPoints)
	{
		ArmyFreeTrainingResetsCount = armyFreeTrainingResetsCount;
	}

	public int ArmyFreeTrainingResetsCount { get; private set; }
}
