/*
 * Holds one required base improvement and its minimum level, both fixed at construction, and
 * checks them against the current player's military base each time IsConditionSatisfied is read,
 * so the answer follows later upgrades without caching.
 */
namespace Dranera.PocketTroopers.Common
{
    /// <summary>
    /// The upgrade needs one other improvement of the player's base at a given level at least.
    /// </summary>
    public sealed class SingleImprovementUpgradeRequirement : ImprovementUpgadeRequirement
    {
        private readonly RoomImprovementName requiredImprovement;

        private readonly int requiredImprovementLevel;

        public SingleImprovementUpgradeRequirement(RoomImprovementName requiredImprovement, int requiredImprovementLevel)
        {
            this.requiredImprovement = requiredImprovement;
            this.requiredImprovementLevel = requiredImprovementLevel;
        }

        public override RoomImprovementName? RequiredImprovement
        {
            get { return this.requiredImprovement; }
        }

        public override int RequiredImprovementLevel
        {
            get { return this.requiredImprovementLevel; }
        }

        public override bool IsConditionSatisfied
        {
            get
            {
                var improvement = GameContext.Game.Player.MilitaryBase.GetImprovement(this.requiredImprovement);
                // No improvement returned fails the check; otherwise the minimum is inclusive, so
                // with a required level of 3 an improvement at level 3 passes and one at level 2
                // fails.
                return improvement != null && improvement.Level >= this.requiredImprovementLevel;
            }
        }
    }
}
