namespace Dranera.PocketTroopers.Common
{
    /// <summary>
    /// Names a reward that the player gets for watching an advertisement; each has an amount in the
    /// configuration's AdRewardsConfig.
    /// </summary>
    public enum AdRewardName
    {
        basic,
        FreeCoins,
        Video,
        ShowVideoAndGainGold,
        ShowVideoAndRepairSkills
    }
}
