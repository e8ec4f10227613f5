using System.Collections.Generic;
using Dranera.PocketTroopers.Common;

namespace Dranera.PocketTroopers.Communication.DataTransferObjects
{
    /// <summary>
    /// A mission: its enemies, level, reward and the condition to start it.
    /// </summary>
    public class MissionSummaryDTO
    {
        /// <summary>
        /// The mission id.
        /// </summary>
        public string Id { get; set; }

        /// <summary>
        /// The mission name.
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// The mission level.
        /// </summary>
        public int Level { get; set; }

        /// <summary>
        /// The reward for winning.
        /// </summary>
        public PlayerReward Reward { get; set; }

        /// <summary>
        /// The soldier classes the squad must or must not have; null for none.
        /// </summary>
        public InitMissionConditionDTO InitCondition { get; set; }

        /// <summary>
        /// The enemies of the mission.
        /// </summary>
        public List<MissionEnemySummaryDTO> Enemies { get; set; }
    }
}
