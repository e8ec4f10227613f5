/*
 * Training field state: an array of rookies and a timer, both set at construction.
 */
using Dranera.PocketTroopers.Common;

public class TrainingFieldData
{
	public TrainingFieldData(Rookie[] rookies, QuickTimer timer)
	{
		Timer = timer;
		Rookies = rookies;
	}

	public Rookie[] Rookies { get; private set; }

	public QuickTimer Timer { get; private set; }
}
