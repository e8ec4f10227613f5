/*
 * Skill operation arguments that also identify, by integer id, the soldier that owns the repaired
 * skill slot.
 */
using Dranera.PocketTroopers.Common;

public class RepairSkillOperationEventArgs : SkillOperationEventArgs
{
	public RepairSkillOperationEventArgs(int soldierId, SkillSlot skillSlot, Money money, int skillPointsAmount) : base(skillSlot, money, skillPointsAmount)
	{
		SoldierId = soldierId;
	}

	public int SoldierId { get; private set; }
}
