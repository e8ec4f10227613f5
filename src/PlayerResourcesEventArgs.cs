/*
 * Base event arguments that carry the money balance and skill points which many operation
 * arguments report back.
 */
using System;
using Dranera.PocketTroopers.Common;

public class PlayerResourcesEventArgs : EventArgs
{
	public PlayerResourcesEventArgs(Money money, int skillPoints)
	{
		Money = money;
		SkillPoints = skillPoints;
	}

	public Money Money { get; private set; }

	public int SkillPoints { get; private set; }
}
