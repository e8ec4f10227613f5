/*
 * Decides whether a room improvement upgrade shows as new in the shop. The improvement must be
 * below its max level with its upgrade requirement satisfied, and it must have a prerequisite
 * improvement that has reached the required level.
 */
using Dranera.PocketTroopers.Common;
public sealed class ImprovementProductNewArrivalMarker : DeviceCachedNewArrivalMarker
{
	private readonly MilitaryBase militaryBase;

	private readonly RoomImprovement improvement;

	private bool IsUpgradeAvailable
	{
		get
		{
			bool isMaxLevel = improvement.Level == improvement.MaxLevel;
			return !isMaxLevel && improvement.UpgradeRequirement.IsConditionSatisfied;
		}
	}

	private bool IsJustBecomeAvailable
	{
		get
		{
			ImprovementUpgadeRequirement upgradeRequirement = improvement.UpgradeRequirement;
			if (upgradeRequirement.RequiredImprovement.HasValue)
			{
				RoomImprovementName requiredImprovement = upgradeRequirement.RequiredImprovement.Value;
				int improvementLevel = GetImprovementLevel(requiredImprovement);
				int requiredImprovementLevel = upgradeRequirement.RequiredImprovementLevel;
				// A required level of 0 or less gives false, so upgrades without a real
				// prerequisite never show as new; e.g. required 3 and current 3 gives true.
				return requiredImprovementLevel > 0 && improvementLevel >= requiredImprovementLevel;
			}
			return false;
		}
	}

	protected override bool IsNewInShop
	{
		get
		{
			return IsUpgradeAvailable && IsJustBecomeAvailable;
		}
	}

	/// <summary>
	/// The identity carries the current level, so after each upgrade the next level is a separate
	/// record that the player has not yet viewed.
	/// </summary>
	public ImprovementProductNewArrivalMarker(MilitaryBase militaryBase, RoomImprovement improvement)
		: base(new RoomImprovementNewArrivalIdentity(improvement.Name, improvement.Level))
	{
		this.militaryBase = militaryBase;
		this.improvement = improvement;
	}

	private int GetImprovementLevel(RoomImprovementName improvementName)
	{
		RoomImprovement improvement = militaryBase.GetImprovement(improvementName);
		return improvement.Level;
	}
}
