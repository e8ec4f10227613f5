namespace Dranera.PocketTroopers.Communication.DataTransferObjects
{
    /// <summary>
    /// The answer to a soldier training reset.
    /// </summary>
    public class ResetTrainingsResponseDTO : SoldierOperationDTO
    {
        /// <summary>
        /// The number of free training resets the army has left.
        /// </summary>
        public int ArmyFreeTrainingResetsCount { get; set; }
    }
}
