using System;

namespace Dranera.PocketTroopers.Common.Configuration
{
    /// <summary>
    /// General game values.
    /// </summary>
    public sealed class GameConfig
    {
        /// <summary>
        /// The scale of the skill parameter indicators.
        /// </summary>
        public AttackSkillConfig AttackSkillConfig { get; set; }

        /// <summary>
        /// When the game was launched; analytics count days from it.
        /// </summary>
        public DateTime ProjectLaunchDate { get; set; }
    }
}
