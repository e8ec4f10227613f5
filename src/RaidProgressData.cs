/*
 * Settable raid progress: a timer and an opponent count.
 */
using Dranera.PocketTroopers.Common;

public class RaidProgressData
{
	public RaidProgressData()
	{
	}

	public QuickTimer Timer { get; set; }
	
	public int OpponentsCount { get; set; }
}
