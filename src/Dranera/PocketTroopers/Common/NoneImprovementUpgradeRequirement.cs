namespace Dranera.PocketTroopers.Common
{
    /// <summary>
    /// An upgrade that requires nothing.
    /// </summary>
    public sealed class NoneImprovementUpgradeRequirement : ImprovementUpgadeRequirement
    {
        public override RoomImprovementName? RequiredImprovement
        {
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
