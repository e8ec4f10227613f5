using Dranera.PocketTroopers.Common;

namespace Dranera.PocketTroopers.Communication.DataTransferObjects
{
    /// <summary>
    /// A soldier of the player's army, with its state in the army.
    /// </summary>
    public class SoldierDTO : AbstractSoldierDTO
    {
        /// <summary>
        /// The experience gained at the current level.
        /// </summary>
        public int Experience { get; set; }

        /// <summary>
        /// Whether the soldier is in the fighting squad.
        /// </summary>
        public bool IsFighter { get; set; }

        /// <summary>
        /// The soldier's place in the fighting squad.
        /// </summary>
        public int FightingSquadIndex { get; set; }

        /// <summary>
        /// What the soldier is busy with.
        /// </summary>
        public SoldierStatus Status { get; set; }

        /// <summary>
        /// The soldier's wound and its healing timer.
        /// </summary>
        public WoundDTO Wound { get; set; }

        /// <summary>
        /// The number of missions the soldier fought.
        /// </summary>
        public int MissionsCount { get; set; }

        /// <summary>
        /// The number of enemies the soldier killed.
        /// </summary>
        public int KillsCount { get; set; }

        /// <summary>
        /// The number of free trainings left.
        /// </summary>
        public int FreeTrainingsCount { get; set; }

        /// <summary>
        /// The soldier's training and its timer.
        /// </summary>
        public TrainingDTO Training { get; set; }

        /// <summary>
        /// The number of free training resets left.
        /// </summary>
        public int FreeTrainingResetsCount { get; set; }
    }
}
