/*
 * Event arguments that wrap one BattlePreparingStateData instance, set at construction and
 * read-only to outside code.
 */
using System;

public class BattlePreparingStateEventArgs : EventArgs
{
	public BattlePreparingStateEventArgs(BattlePreparingStateData battlePreparingStateData)
	{
		BattlePreparingStateData = battlePreparingStateData;
	}

	public BattlePreparingStateData BattlePreparingStateData { get; private set; }
}
