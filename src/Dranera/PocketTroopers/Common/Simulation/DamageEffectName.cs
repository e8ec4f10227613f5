namespace Dranera.PocketTroopers.Common.Simulation
{
    /// <summary>
    /// An effect that a hit has besides its damage. None and NoEffect name one effect.
    /// </summary>
    public enum DamageEffectName
    {
        None = 0,
        NoEffect = None,
        ReflectActive = 1,
        FreezeAttacker = 2,
        FreezeVictim = 3,
        StunAttacker = 4,
        StunVictim = 5,
        InstantKarma = 6
    }
}
