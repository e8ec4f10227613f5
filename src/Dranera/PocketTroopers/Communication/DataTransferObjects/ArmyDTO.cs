using System.Collections.Generic;

namespace Dranera.PocketTroopers.Communication.DataTransferObjects
{
    /// <summary>
    /// The player's army.
    /// </summary>
    public class ArmyDTO
    {
        /// <summary>
        /// The soldiers of the army.
        /// </summary>
        public List<SoldierDTO> Soldiers { get; set; }

        /// <summary>
        /// Whether the arsenal's extra slots are unlocked.
        /// </summary>
        public bool IsArsenalExtraSlotsUnlocked { get; set; }

        /// <summary>
        /// The number of free training resets the army has left.
        /// </summary>
        public int FreeTrainingResetsCount { get; set; }
    }
}
