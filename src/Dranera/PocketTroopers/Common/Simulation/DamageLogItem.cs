using System.Collections.Generic;

namespace Dranera.PocketTroopers.Common.Simulation
{
    /// <summary>
    /// The damage that one soldier took from an action: the amount, whether it was critical, killed
    /// him (fatal) or wounded him badly (mortal), its shots and its effects.
    /// </summary>
    public sealed class DamageLogItem
    {
        public DamageLogItem(SoldierIdentity victim, int amount, bool isCritical)
        {
            this.Victim = victim;
            this.Amount = amount;
            this.IsCritical = isCritical;
            this.ShotDamages = new List<ShotDamage>();
            this.Effects = new List<DamageEffectLog>();
        }

        public SoldierIdentity Victim { get; private set; }

        public int Amount { get; private set; }

        public bool IsCritical { get; set; }

        public bool IsFatal { get; set; }

        public bool IsMortal { get; set; }

        /// <summary>
        /// The damage of each shot of a burst.
        /// </summary>
        public List<ShotDamage> ShotDamages { get; set; }

        public List<DamageEffectLog> Effects { get; set; }

        public void AddDamageItemEffect(DamageEffectLog effect)
        {
            this.Effects.Add(effect);
        }
    }
}
