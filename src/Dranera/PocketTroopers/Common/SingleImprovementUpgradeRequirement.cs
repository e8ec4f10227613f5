namespace Dranera.PocketTroopers.Common
{
    /// <summary>
    /// An upgrade that requires one improvement at a level.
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

        /// <summary>
        /// True when the required improvement of the player's base has reached the level.
        /// </summary>
        public override bool IsConditionSatisfied
        {
            get { return GameContext.Game.Player.MilitaryBase.GetImprovement(this.requiredImprovement).Level >= this.requiredImprovementLevel; }
        }
    }
}
