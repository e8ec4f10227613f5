namespace Dranera.PocketTroopers.Common
{
    /// <summary>
    /// The resource that a shop resource product gives. Cash and VirtualMoney name one resource, and so
    /// do SkillPoints and Star.
    /// </summary>
    public enum ResourceType
    {
        Cash = 1,
        VirtualMoney = Cash,
        SkillPoints = 2,
        Star = SkillPoints
    }
}
