/*
 * Event arguments for emptying the strong box; they add the last collection time to money and
 * skill points.
 */
using System;
using Dranera.PocketTroopers.Common;

public class CleanStrongBoxEventArgs : PlayerResourcesEventArgs
{
	public CleanStrongBoxEventArgs(DateTime lastCollect, Money money, int skillPoints) : base(money, skillPoints)
	{
		LastCollect = lastCollect;
	}

	public DateTime LastCollect { get; private set; }
}
