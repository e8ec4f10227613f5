namespace Dranera.PocketTroopers.Common
{
    /// <summary>
    /// The result of moving a skill to another slot.
    /// </summary>
    public enum SkillMoveResult
    {
        Moved,
        Swap,
        Rejected
    }
}
