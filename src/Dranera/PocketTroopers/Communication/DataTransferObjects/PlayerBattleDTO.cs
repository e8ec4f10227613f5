using Dranera.PocketTroopers.Common;
using Dranera.PocketTroopers.Common.Simulation;

namespace Dranera.PocketTroopers.Communication.DataTransferObjects
{
    /// <summary>
    /// A fought battle as the player sees it, with the player's state after it.
    /// </summary>
    public class PlayerBattleDTO
    {
        /// <summary>
        /// The battle id.
        /// </summary>
        public string Id { get; set; }

        /// <summary>
        /// The player's camp in the battle.
        /// </summary>
        public Camp Camp { get; set; }

        /// <summary>
        /// The battle simulation to play.
        /// </summary>
        public SimulationInfo SimulationInfo { get; set; }

        /// <summary>
        /// The location the battle was fought in.
        /// </summary>
        public BattleLocationBack LocationBack { get; set; }

        /// <summary>
        /// The player after the battle.
        /// </summary>
        public PlayerDTO Player { get; set; }

        /// <summary>
        /// The result of the battle.
        /// </summary>
        public BattleResult Result { get; set; }

        /// <summary>
        /// The reward of this battle.
        /// </summary>
        public PlayerReward Reward { get; set; }

        /// <summary>
        /// The reward of all the waves so far.
        /// </summary>
        public PlayerReward TotalReward { get; set; }

        /// <summary>
        /// The taunt of the opponent, if any.
        /// </summary>
        public TauntName? Taunt { get; set; }
    }
}
