namespace Dranera.PocketTroopers.Common
{
    /// <summary>
    /// What upgrading an improvement to a level requires: another improvement at a level, or
    /// nothing.
    /// </summary>
    public abstract class ImprovementUpgadeRequirement
    {
        /// <summary>
        /// The improvement that must be built first, or null.
        /// </summary>
        public abstract RoomImprovementName? RequiredImprovement { get; }

        public abstract int RequiredImprovementLevel { get; }

        /// <summary>
        /// True when the player's base meets the requirement.
        /// </summary>
        public abstract bool IsConditionSatisfied { get; }

        /// <summary>
        /// The name of the required improvement, or an empty string.
        /// </summary>
        public string RequiredImprovementName
        {
            get { return this.RequiredImprovement.HasValue ? this.RequiredImprovement.Value.ToString() : string.Empty; }
        }
    }
}
