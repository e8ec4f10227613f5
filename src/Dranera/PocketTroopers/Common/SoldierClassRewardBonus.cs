namespace Dranera.PocketTroopers.Common
{
    /// <summary>
    /// The bonus of a soldier class in the squad.
    /// </summary>
    public sealed class SoldierClassRewardBonus : PlayerRewardBonus
    {
        public SoldierClass SoldierClass { get; set; }
    }
}
