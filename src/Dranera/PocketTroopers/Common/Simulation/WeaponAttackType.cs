namespace Dranera.PocketTroopers.Common.Simulation
{
    /// <summary>
    /// The attack of a weapon that a soldier uses.
    /// </summary>
    public enum WeaponAttackType
    {
        Primary,
        Secondary
    }
}
