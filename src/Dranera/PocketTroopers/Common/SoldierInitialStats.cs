using System.Collections.Generic;
using Dranera.PocketTroopers.Common.Configuration;

namespace Dranera.PocketTroopers.Common
{
    /// <summary>
    /// The stats a soldier starts with.
    /// </summary>
    public sealed class SoldierInitialStats
    {
        public int Experience { get; set; }

        public int HealthPoints { get; set; }

        public int Attack { get; set; }

        public int Defense { get; set; }

        public int Accuracy { get; set; }

        /// <summary>
        /// The trainings already done.
        /// </summary>
        public int TrainingsCount { get; set; }

        public int FreeTrainingResetsCount { get; set; }

        /// <summary>
        /// The skills in the active slots, in slot order.
        /// </summary>
        public IList<InitialSkillConfig> InitialSkills { get; set; }
    }
}
