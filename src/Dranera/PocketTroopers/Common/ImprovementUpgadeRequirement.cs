namespace Dranera.PocketTroopers.Common
{
    /// <summary>
    /// What the next level of an improvement requires of another improvement of the base.
    /// </summary>
    public abstract class ImprovementUpgadeRequirement
    {
        /// <summary>
        /// Gets the improvement required, or null when nothing is required.
        /// </summary>
        public abstract RoomImprovementName? RequiredImprovement { get; }

        /// <summary>
        /// Gets the level the required improvement must have.
        /// </summary>
        public abstract int RequiredImprovementLevel { get; }

        /// <summary>
        /// Gets the shown name of the required improvement.
        /// </summary>
        public string RequiredImprovementName
        {
            get { return this.RequiredImprovement.HasValue ? this.RequiredImprovement.Value.ToLocalizedName() : string.Empty; }
        }

        /// <summary>
        /// Gets a value indicating whether the player's base meets the requirement.
        /// </summary>
        public abstract bool IsConditionSatisfied { get; }
    }
}
