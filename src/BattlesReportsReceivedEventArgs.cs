/*
 * Event arguments that hold the array of battle reports given to the constructor, stored as
 * passed.
 */
using System;
using Dranera.PocketTroopers.Common;

public class BattlesReportsReceivedEventArgs : EventArgs
{
	public BattlesReportsReceivedEventArgs(BattleReport[] battlesReports)
	{
		BattlesReports = battlesReports;
	}

	public BattleReport[] BattlesReports { get; private set; }
}
