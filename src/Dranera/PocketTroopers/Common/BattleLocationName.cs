namespace Dranera.PocketTroopers.Common
{
    /// <summary>
    /// The place where a battle is fought; each multiwave and city location has a scene of the same name.
    /// </summary>
    public enum BattleLocationName
    {
        CampaignTrainingArea,
        Forest,
        NewYork,
        Paris,
        London,
        Mexico,
        Tokyo,
        MultiwaveDesert,
        MultiwaveHelicarrier,
        MultiwaveJungle,
        MultiwaveHelicarrierChristmas
    }
}
