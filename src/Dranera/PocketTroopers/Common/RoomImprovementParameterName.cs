namespace Dranera.PocketTroopers.Common
{
    /// <summary>
    /// A parameter whose value a room improvement sets at each level: a bonus in battle, or the
    /// capacity (soldiers, trainees, arsenal slots, strong box cash) and day income of the room.
    /// </summary>
    public enum RoomImprovementParameterName
    {
        MaxHealth,
        MaxArmor,
        ArmorRegenerationSpeed,
        GoldOnUnitKill,
        SkillPointsOnUnitKill,
        OneTimeDamagePercent,
        Capacity,
        DayIncome
    }
}
