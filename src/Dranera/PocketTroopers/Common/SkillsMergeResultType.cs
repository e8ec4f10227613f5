namespace Dranera.PocketTroopers.Common
{
    /// <summary>
    /// The result of merging two skills.
    /// </summary>
    public enum SkillsMergeResultType
    {
        Full,
        Partial,
        Failed,
        Rejected
    }
}
