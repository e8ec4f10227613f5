using System;
using System.Collections.Generic;
using System.Linq;

namespace Dranera.PocketTroopers.Common.Configuration
{
    /// <summary>
    /// A skill: its levels (ordered from level 1, each with the weight it needs) and the
    /// improvements that grow with them. The attack parameters of a level are its Damage, Range,
    /// Accuracy and Ammo parameters.
    /// </summary>
    public sealed class SkillConfig
    {
        public const string DamageParameter = "Damage";
        public const string RangeParameter = "Range";
        public const string AccuracyParameter = "Accuracy";
        public const string AmmoParameter = "Ammo";

        public SkillName Skill { get; set; }

        public IList<SkillLevelConfig> LevelsConfig { get; set; }

        public IList<SkillImprovementConfig> ImprovementsConfig { get; set; }

        /// <summary>
        /// The highest level.
        /// </summary>
        public int MaxLevel
        {
            get { return this.LevelsConfig.Count == 0 ? 0 : this.LevelsConfig.Max(level => level.Level); }
        }

        public bool HasDamage
        {
            get { return this.HasParameter(DamageParameter); }
        }

        public bool HasRange
        {
            get { return this.HasParameter(RangeParameter); }
        }

        public bool HasAccuracy
        {
            get { return this.HasParameter(AccuracyParameter); }
        }

        public bool HasAmmo
        {
            get { return this.HasParameter(AmmoParameter); }
        }

        public int GetDamage(int level)
        {
            return this.GetParameter(level, DamageParameter);
        }

        public int GetRange(int level)
        {
            return this.GetParameter(level, RangeParameter);
        }

        public int GetAccuracy(int level)
        {
            return this.GetParameter(level, AccuracyParameter);
        }

        public int GetAmmo(int level)
        {
            return this.GetParameter(level, AmmoParameter);
        }

        private bool HasParameter(string name)
        {
            return this.LevelsConfig.Any(level => level.Parameters != null && level.Parameters.ContainsKey(name));
        }

        /// <summary>
        /// The parameter at the level; 0 when the level does not set it. An unknown level throws.
        /// </summary>
        private int GetParameter(int level, string name)
        {
            SkillLevelConfig levelConfig = this.LevelsConfig.FirstOrDefault(item => item.Level == level);
            if (levelConfig == null)
            {
                throw new ArgumentException(string.Format("The skill {0} has no level {1}.", this.Skill, level));
            }

            object value;
            if (levelConfig.Parameters != null && levelConfig.Parameters.TryGetValue(name, out value))
            {
                return Convert.ToInt32(value);
            }

            return 0;
        }
    }
}
