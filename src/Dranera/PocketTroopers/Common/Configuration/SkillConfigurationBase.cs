/*
 * Turns a skill's weight into its level and a level back into its weight, and reads the level
 * prices, all from the SkillsConfig of the shared configuration. Every per-skill method starts
 * with GetSkillConfig, which throws ArgumentException for a skill missing from the configuration.
 * A level missing from a skill's LevelsConfig makes First throw InvalidOperationException. Upgrade
 * and repair prices come from the entry of the weight's current level, raised to level 1 when the
 * weight is below every level.
 */
using System;
using System.Linq;

namespace Dranera.PocketTroopers.Common.Configuration
{
    /// <summary>
    /// Answers skill questions from the skills of a <see cref="ClientConfig"/>.
    /// </summary>
    public sealed class SkillConfigurationBase : ISkillConfigurationBase
    {
        private readonly ClientConfig config;

        public SkillConfigurationBase(ClientConfig config)
        {
            this.config = config;
        }

        /// <summary>
        /// The highest level whose weight the skill has; 0 below the first level.
        /// </summary>
        public int GetLevel(SkillName skillName, int weight)
        {
            // Scans every level instead of stopping at the first one the weight misses, so
            // LevelsConfig need not be sorted. For example, with levels needing 0, 10 and 25, a
            // weight of 12 gives level 2.
            int level = 0;
            foreach (var levelConfig in this.GetSkillConfig(skillName).LevelsConfig)
            {
                if (levelConfig.ValueRequired <= weight && levelConfig.Level > level)
                {
                    level = levelConfig.Level;
                }
            }

            return level;
        }

        public int GetValue(SkillName skillName, int level)
        {
            return GetSkillLevelConfig(this.GetSkillConfig(skillName), level).ValueRequired;
        }

        public int GetMaxValue(SkillName skillName)
        {
            SkillConfig skillConfig = this.GetSkillConfig(skillName);
            return GetSkillLevelConfig(skillConfig, skillConfig.MaxLevel).ValueRequired;
        }

        /// <summary>
        /// At the highest level it is the weight of that level.
        /// </summary>
        public int GetValueRequiredForNextLevel(SkillName skillName, int weight)
        {
            SkillConfig skillConfig = this.GetSkillConfig(skillName);
            int level = this.GetLevel(skillName, weight);
            // The cap at MaxLevel keeps the lookup below on an existing entry. For example, with
            // MaxLevel 3, a weight already at level 3 gives level 3's own weight.
            int nextLevel = Math.Min(level + 1, skillConfig.MaxLevel);
            return GetSkillLevelConfig(skillConfig, nextLevel).ValueRequired;
        }

        public bool IsMaxLevel(SkillName skillName, int level)
        {
            return level >= this.GetSkillConfig(skillName).MaxLevel;
        }

        public int GetSkillUpgradePrice(SkillName skillName, int weight)
        {
            return this.GetLevelConfig(skillName, weight).UpgradePrice;
        }

        public int GetSkillRepairPrice(SkillName skillName, int weight)
        {
            return this.GetLevelConfig(skillName, weight).RepairPrice;
        }

        /// <summary>
        /// The weight times the price of a weight point; a broken skill gives its percent of that.
        /// </summary>
        public int GetSkillSellPrice(int weight, bool isBroken)
        {
            BasicPricesConfig prices = this.config.BasicPricesConfig;
            double price = weight * prices.SkillSellPricePerWeight;
            if (isBroken)
            {
                // For example, a weight of 40 at 0.5 points per weight gives 20, and a broken
                // skill at 50 percent gives 10. The result is floored, so 7.9 becomes 7.
                price = price * prices.BrokenSkillSellPricePercent / 100.0;
            }

            return (int)Math.Floor(price);
        }

        private SkillLevelConfig GetLevelConfig(SkillName skillName, int weight)
        {
            SkillConfig skillConfig = this.GetSkillConfig(skillName);
            // A weight below the first level's requirement gives level 0, which has no entry.
            // Taking at least 1 prices such a skill as level 1.
            int level = Math.Max(this.GetLevel(skillName, weight), 1);
            return GetSkillLevelConfig(skillConfig, level);
        }

        private static SkillLevelConfig GetSkillLevelConfig(SkillConfig skillConfig, int level)
        {
            return skillConfig.LevelsConfig.First(item => item.Level == level);
        }

        private SkillConfig GetSkillConfig(SkillName skillName)
        {
            SkillConfig skillConfig = this.config.SkillsConfig.FirstOrDefault(item => item.Skill == skillName);
            if (skillConfig == null)
            {
                throw new ArgumentException(string.Format("There is no skill of type {0} in the configuration!", skillName));
            }

            return skillConfig;
        }
    }
}
