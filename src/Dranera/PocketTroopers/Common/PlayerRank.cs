namespace Dranera.PocketTroopers.Common
{
    /// <summary>
    /// The player's rank, from the lowest to the highest; the game rating that each needs is in the
    /// configuration's RanksConfig.
    /// </summary>
    public enum PlayerRank
    {
        Recruit,
        Private,
        Corporal,
        Sergeant,
        Lieutenant,
        Captain,
        Major,
        Colonel,
        General
    }
}
