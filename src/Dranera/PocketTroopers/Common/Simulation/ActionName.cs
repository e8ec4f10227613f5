namespace Dranera.PocketTroopers.Common.Simulation
{
    /// <summary>
    /// The kind of a battle log action.
    /// </summary>
    public enum ActionName
    {
        RifleAttack,
        KnifeAttack,
        GrenadeHit,
        Teleportation,
        Regeneration,
        RichEffectVisualization,
        ParameterBonusApply
    }
}
