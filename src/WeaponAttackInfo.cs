using Dranera.PocketTroopers.Common.Simulation;

/// <summary>
/// Which attack of which weapon a shot was: the weapon and whether its primary or secondary
/// attack was used; sounds and effects of shots and hits are picked by it.
/// </summary>
public sealed class WeaponAttackInfo
{
    /// <summary>
    /// Initializes the attack.
    /// </summary>
    /// <param name="weaponName">The weapon.</param>
    /// <param name="attackType">The attack of the weapon.</param>
    public WeaponAttackInfo(WeaponName weaponName, WeaponAttackType attackType)
    {
        this.WeaponName = weaponName;
        this.AttackType = attackType;
    }

    /// <summary>
    /// Gets the weapon.
    /// </summary>
    public WeaponName WeaponName { get; private set; }

    /// <summary>
    /// Gets the attack of the weapon.
    /// </summary>
    public WeaponAttackType AttackType { get; private set; }

    /// <summary>
    /// Gets a value indicating whether the weapon's primary attack was used.
    /// </summary>
    public bool IsPrimaryAttack
    {
        get { return this.AttackType == WeaponAttackType.Primary; }
    }

    public override string ToString()
    {
        return string.Format("{0} ({1})", this.WeaponName, this.AttackType);
    }
}
