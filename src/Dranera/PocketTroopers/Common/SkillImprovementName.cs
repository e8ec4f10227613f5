namespace Dranera.PocketTroopers.Common
{
    /// <summary>
    /// A value of a skill that grows with the skill's level.
    /// </summary>
    public enum SkillImprovementName
    {
        Salvos,
        Burst,
        SpecialAbilityCharges,
        SpecialAbilityClip,
        ReloadTime,
        ReloadAmount,
        ReloadChargingTime
    }
}
