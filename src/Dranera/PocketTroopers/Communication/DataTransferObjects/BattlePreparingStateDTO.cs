using Dranera.PocketTroopers.Common;
using Dranera.PocketTroopers.Common.Simulation;

namespace Dranera.PocketTroopers.Communication.DataTransferObjects
{
    /// <summary>
    /// A battle that has been initiated and is being prepared.
    /// </summary>
    public class BattlePreparingStateDTO
    {
        /// <summary>
        /// The kind of battle.
        /// </summary>
        public BattleType BattleType { get; set; }

        /// <summary>
        /// The location the battle is fought in.
        /// </summary>
        public BattleLocationBack LocationBack { get; set; }

        /// <summary>
        /// The squads of the battle.
        /// </summary>
        public BattleInfo BattleInfo { get; set; }

        /// <summary>
        /// The preparing time left.
        /// </summary>
        public QuickTimer PreparingTimer { get; set; }

        /// <summary>
        /// The index of the current wave.
        /// </summary>
        public int WaveIndex { get; set; }

        /// <summary>
        /// The number of waves.
        /// </summary>
        public int WavesCount { get; set; }

        /// <summary>
        /// The reward won so far.
        /// </summary>
        public PlayerReward CurrentReward { get; set; }

        /// <summary>
        /// The id of the mission being fought.
        /// </summary>
        public string MissionId { get; set; }
    }
}
