/*
 * Adds a skill slot to the player resources args. Money and the skill points amount go to the
 * base.
 */
using Dranera.PocketTroopers.Common;

public class SkillOperationEventArgs : PlayerResourcesEventArgs
{
	public SkillOperationEventArgs(SkillSlot skillSlot, Money money, int skillPointsAmount) : base(money, skillPointsAmount)
	{
		SkillSlot = skillSlot;
	}

	public SkillSlot SkillSlot { get; private set; }
}
