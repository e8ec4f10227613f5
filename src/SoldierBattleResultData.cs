using Dranera.PocketTroopers.Common;

/// <summary>
/// A soldier's state after a battle: wounds, broken skills and rewards.
/// </summary>
public sealed class SoldierBattleResultData : AbstractSoldierData
{
	public SoldierBattleResultData()
	{
	}

	public int MaxHealth { get; set; }

	/// <summary>
	/// Holds both a wound name and a wound object; they are set separately and nothing here keeps
	/// them in agreement.
	/// </summary>
	public WoundName WoundName { get; set; }

	public Wound Wound { get; set; }

	public Skill[] BrokenSkills { get; set; }

    /// <summary>
    /// Gets or sets the kills reward.
    /// </summary>
	public int KillsReward { get; set; }

	/// <summary>
	/// Gets or sets the experience reward.
	/// </summary>
	public int ExperienceReward { get; set; }

	public bool IsDead { get; set; }
}
