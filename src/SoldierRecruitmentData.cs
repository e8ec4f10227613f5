/*
 * A rookie available for recruitment: the soldier, its price, a veteran flag and its free training
 * reset count, all fixed at construction.
 */
using Dranera.PocketTroopers.Common;

public sealed class SoldierRecruitmentData
{
	public SoldierRecruitmentData(ISoldier rookie, Money recruitPrice, bool isVeteran, int freeTrainingResetsCount)
	{
		RecruitPrice = recruitPrice;
		IsVeteran = isVeteran;
		Rookie = rookie;
		FreeTrainingResetsCount = freeTrainingResetsCount;
	}

	public Money RecruitPrice { get; private set; }

	public bool IsVeteran { get; private set; }

	/// <summary>
    /// Gets the free training resets count.
	/// </summary>
	public int FreeTrainingResetsCount { get; private set; }

	public ISoldier Rookie { get; private set; }
}
