/*
 * Event arguments that carry the training field's rookies and timer, through TrainingFieldData,
 * plus money and skill points.
 */
using Dranera.PocketTroopers.Common;

public class RecruitmentFieldEventArgs : PlayerResourcesEventArgs
{
	public RecruitmentFieldEventArgs(TrainingFieldData trainingFieldData, Money money, int skillPoints) : base(money, skillPoints)
	{
		TrainingFieldData = trainingFieldData;
	}

	public TrainingFieldData TrainingFieldData { get; private set; }
}
