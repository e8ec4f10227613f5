/*
 * Settable holder for the farm progress timer; the constructor sets nothing, so Timer starts null.
 */
using Dranera.PocketTroopers.Common;

public class FarmProgressData
{
	public FarmProgressData()
	{

	}

	public QuickTimer Timer { get; set; }
}
