namespace Dranera.PocketTroopers.Common.Configuration
{
    /// <summary>
    /// The largest values of the attack parameters of any skill; a skill's parameters are shown as
    /// a part of them, on a scale up to IndicatorMaxValue.
    /// </summary>
    public sealed class AttackSkillConfig
    {
        public int IndicatorMaxValue { get; set; }

        public int MaxDamage { get; set; }

        public int MaxRange { get; set; }

        public int MaxHitChance { get; set; }

        public int MaxAmmo { get; set; }
    }
}
