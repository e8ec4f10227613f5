/*
 * Overrides the requirement base so that no improvement is named, level 0 is asked and the
 * condition always holds.
 */
namespace Dranera.PocketTroopers.Common
{
    /// <summary>
    /// No requirement: the upgrade is always allowed.
    /// </summary>
    public sealed class NoneImprovementUpgradeRequirement : ImprovementUpgadeRequirement
    {
        public override RoomImprovementName? RequiredImprovement
        {
            // Null, as there is no improvement to check.
            get { return null; }
        }

        public override int RequiredImprovementLevel
        {
            get { return 0; }
        }

        public override bool IsConditionSatisfied
        {
            get { return true; }
        }
    }
}
