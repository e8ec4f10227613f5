namespace Dranera.PocketTroopers.Communication.DataTransferObjects
{
    /// <summary>
    /// The answer to an operation on one soldier.
    /// </summary>
    public class SoldierOperationDTO : PlayerResourcesDTO
    {
        /// <summary>
        /// The soldier after the operation.
        /// </summary>
        public SoldierDTO Soldier { get; set; }
    }
}
