using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace Dranera.PocketTroopers.Common.Configuration
{
    /// <summary>
    /// An improvement of a room: its levels from InitialLevel to MaxLevel and the parameters it
    /// sets at each level. A level's entry in Levels tells what upgrading to that level costs and
    /// needs.
    /// </summary>
    public sealed class RoomImprovementConfig
    {
        public RoomImprovementName Name { get; set; }

        public int InitialLevel { get; set; }

        public int MaxLevel { get; set; }

        /// <summary>
        /// False for an improvement that the shop does not show.
        /// </summary>
        public bool IsVisible { get; set; }

        public IList<RoomImprovementLevelConfig> Levels { get; set; }

        public Collection<RoomImprovementParameter> Parameters { get; set; }

        /// <summary>
        /// The level's entry; an unknown level throws.
        /// </summary>
        public RoomImprovementLevelConfig GetLevelConfiguration(int level)
        {
            RoomImprovementLevelConfig levelConfig = this.Levels.FirstOrDefault(item => item.Level == level);
            if (levelConfig == null)
            {
                throw new ArgumentException(string.Format("The improvement {0} has no level {1}.", this.Name, level));
            }

            return levelConfig;
        }

        /// <summary>
        /// What upgrading to the level costs; nothing past the last level, which a fully upgraded
        /// improvement's shop card still asks for.
        /// </summary>
        public Money GetUpgradeCost(int level)
        {
            RoomImprovementLevelConfig levelConfig = this.Levels.FirstOrDefault(item => item.Level == level);
            return levelConfig == null ? Money.Zero : levelConfig.UpgradeCost;
        }

        /// <summary>
        /// The improvement that must be built before upgrading to the level, or null.
        /// </summary>
        public RoomImprovementName? GetImprovementRequiredForUpgrade(int level)
        {
            RoomImprovementLevelConfig levelConfig = this.Levels.FirstOrDefault(item => item.Level == level);
            return levelConfig == null ? null : levelConfig.RequiredImprovement;
        }

        /// <summary>
        /// The level of the required improvement that upgrading to the level needs.
        /// </summary>
        public int GetImprovementLevelRequiredForUpgrade(int level)
        {
            return this.GetLevelConfiguration(level).RequiredImprovementLevel;
        }

        /// <summary>
        /// The value of the parameter at the level.
        /// </summary>
        public double GetParameter(int level, RoomImprovementParameterName parameterName)
        {
            RoomImprovementParameter parameter = this.Parameters.FirstOrDefault(item => item.Name == parameterName);
            if (parameter == null)
            {
                throw new ArgumentException(string.Format("The improvement {0} has no parameter {1}.", this.Name, parameterName));
            }

            return parameter.GetValue(level);
        }
    }
}
