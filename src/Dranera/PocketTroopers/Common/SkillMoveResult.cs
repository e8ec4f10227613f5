namespace Dranera.PocketTroopers.Common
{
    /// <summary>
    /// The result of moving a skill to another slot.
    /// </summary>
    public enum SkillMoveResult
    {
        Moved,
        Rejected,

        /// <summary>
        /// The successful move under its other name.
        /// </summary>
        Swap = Moved
    }
}
