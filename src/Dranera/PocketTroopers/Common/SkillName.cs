namespace Dranera.PocketTroopers.Common
{
    /// <summary>
    /// A skill. A weapon skill has the name of the weapon (WeaponName) that it arms the soldier with
    /// when it is in an active slot; see SkillUtils.GetSkillWeapon.
    /// </summary>
    public enum SkillName
    {
        Adrenaline,
        Analytics,
        Chibakuhaha,
        EnergyShield,
        Enslavement,
        ExplodingGames,
        Gangulisme,
        GatlingDischarge,
        Gold,
        Grenade,
        GrenadeLauncher,
        GrenadeWay,
        Invisibility,
        KamikazeC4,
        Merging,
        Penetration,
        Pull,
        ReactiveShield,
        Regeneration,
        RichEffect,
        Snipe,
        Teleportation,
        PrimaryCombatKnife,
        PrimaryAssaultRifle,
        PrimaryMinigun,
        RocketLauncherNapalm,
        AwpSniperRifle,
        PrimaryMarkovShotgun
    }
}
