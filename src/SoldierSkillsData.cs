/*
 * Pairs a soldier's integer id with the integer ids of its skills.
 */
using System.Collections.Generic;

public class SoldierSkillsData
{
	public SoldierSkillsData(int soldierId, IEnumerable<int> skillIds)
	{
		SoldierId = soldierId;
		SkillIds = skillIds;
	}

	public int SoldierId { get; private set; }

	public IEnumerable<int> SkillIds { get; private set; }
}
