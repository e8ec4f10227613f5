using Dranera.PocketTroopers.Common;

/// <summary>
/// A soldier's persistent army state: squad placement, status, training and career counts.
/// </summary>
public sealed class SoldierData : AbstractSoldierData
{
	public SoldierData()
	{

	}

	public bool IsFighter { get; set; }

	/// <summary>
	/// Used together with IsFighter; this class does not define its value when the soldier is not a
	/// fighter.
	/// </summary>
	public int FightingSquadIndex { get; set; }

	public SoldierStatus Status { get; set; }

	public Wound Wound { get; set; }

	/// <summary>
	/// Gets or sets the free trainings count.
	/// </summary>
	public int FreeTrainingsCount { get; set; }

	/// <summary>
	/// Gets or sets the free training resets count.
	/// </summary>
	public int FreeTrainingResetsCount { get; set; }

	public Training Training { get; set; }

	/// <summary>
	/// Gets or sets the missions count.
	/// </summary>
	public int MissionsCount { get; set; }

	/// <summary>
	/// Gets or sets the kills count.
	/// </summary>
	public int KillsCount { get; set; }
}
