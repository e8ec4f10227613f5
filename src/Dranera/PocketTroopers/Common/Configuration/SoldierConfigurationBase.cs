using System.Linq;

namespace Dranera.PocketTroopers.Common.Configuration
{
    /// <summary>
    /// Answers soldier questions from the levels, classes and army values of a
    /// <see cref="ClientConfig"/>.
    /// </summary>
    public sealed class SoldierConfigurationBase : ISoldierConfigurationBase
    {
        private readonly ClientConfig config;

        public SoldierConfigurationBase(ClientConfig config)
        {
            this.config = config;
        }

        public int NewSkillPrice
        {
            get { return this.config.BasicPricesConfig.NewSkillPrice; }
        }

        /// <summary>
        /// The highest level whose experience the soldier has; at least level 1.
        /// </summary>
        public int GetLevel(int experience)
        {
            int level = 1;
            foreach (var levelConfig in this.config.SoldierLevelsConfig)
            {
                if (levelConfig.Experience <= experience && levelConfig.Level > level)
                {
                    level = levelConfig.Level;
                }
            }

            return level;
        }

        /// <summary>
        /// The experience of the level; past the highest level, that of the highest.
        /// </summary>
        public int GetExperience(int level)
        {
            SoldierLevelConfig levelConfig = this.config.SoldierLevelsConfig.FirstOrDefault(item => item.Level == level)
                ?? this.config.SoldierLevelsConfig.OrderBy(item => item.Level).Last();
            return levelConfig.Experience;
        }

        public int GetMaxHealth(int healthPoints)
        {
            return healthPoints * this.config.ArmyConfig.HealthPerHealthPoint;
        }

        public bool CanAssignSkill(SoldierClass soldierClass, int soldierLevel, SkillName skillName)
        {
            SoldierClassConfig classConfig = this.config.SoldierClassesConfig.FirstOrDefault(item => item.SoldierClass == soldierClass);
            return classConfig != null
                && classConfig.AvailableSkills.Any(skill => skill.Skill == skillName && skill.SoldierLevelRequired <= soldierLevel);
        }
    }
}
