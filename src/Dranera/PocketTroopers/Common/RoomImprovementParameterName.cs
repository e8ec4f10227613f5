namespace Dranera.PocketTroopers.Common
{
    /// <summary>
    /// A parameter whose value a room improvement sets at each level.
    /// </summary>
    public enum RoomImprovementParameterName
    {
        MaxHealth,
        MaxArmor,
        ArmorRegenerationSpeed,
        GoldOnUnitKill,
        SkillPointsOnUnitKill,
        OneTimeDamagePercent
    }
}
