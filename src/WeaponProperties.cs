using Dranera.PocketTroopers.Common.Simulation;

/// <summary>
/// How the weapons behave on the battlefield, where the battle log does not say it.
/// </summary>
public static class WeaponProperties
{
    /// <summary>
    /// Seconds a missed bullet flies on past its aim point.
    /// </summary>
    private const float DEFAULT_FLY_AWAY_TIME = 0.5f;

    /// <summary>
    /// Seconds a missed rocket or grenade flies on; they are slower and are seen longer.
    /// </summary>
    private const float HEAVY_FLY_AWAY_TIME = 1f;

    /// <summary>
    /// Gets the seconds that a missed bullet of the attack flies on past its aim point.
    /// </summary>
    public static float GetBulletFlyAwayTime(WeaponAttackInfo weaponAttackInfo)
    {
        switch (weaponAttackInfo.WeaponName)
        {
            case WeaponName.RocketLauncher:
            case WeaponName.RocketLauncherTwo:
            case WeaponName.RocketLauncherNapalm:
            case WeaponName.RifleGrenade:
            case WeaponName.PanzerFaust:
            case WeaponName.AntiTank:
                return HEAVY_FLY_AWAY_TIME;

            default:
                return weaponAttackInfo.IsPrimaryAttack ? DEFAULT_FLY_AWAY_TIME : HEAVY_FLY_AWAY_TIME;
        }
    }

    /// <summary>
    /// Gets a value indicating whether a soldier killed by the attack first shows the suffering
    /// animation: weapons that fire a long burst keep hitting before the victim falls.
    /// </summary>
    public static bool IsSufferBeforeDeath(WeaponAttackInfo weaponAttackInfo)
    {
        if (!weaponAttackInfo.IsPrimaryAttack)
        {
            return false;
        }

        switch (weaponAttackInfo.WeaponName)
        {
            case WeaponName.PrimaryMinigun:
            case WeaponName.PatriotMinigun:
            case WeaponName.GatlingLaser:
            case WeaponName.MachinegunDrone:
            case WeaponName.PrimaryLaser:
                return true;

            default:
                return false;
        }
    }
}
