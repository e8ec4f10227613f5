using Dranera.PocketTroopers.Common.Simulation;

/// <summary>
/// What a launched shot carries: who fired it, with which weapon attack, and the damage the battle
/// log gives it.
/// </summary>
public sealed class WeaponShootingParameters
{
    public WeaponShootingParameters(SoldierIdentity attacker, WeaponAttackInfo weaponAttackInfo, DamageLogItem attackDamage)
    {
        Attacker = attacker;
        WeaponAttackInfo = weaponAttackInfo;
        AttackDamage = attackDamage;
    }

    public SoldierIdentity Attacker { get; private set; }

    public WeaponAttackInfo WeaponAttackInfo { get; private set; }

    /// <summary>
    /// The damage to the victim, shot by shot.
    /// </summary>
    public DamageLogItem AttackDamage { get; private set; }
}
