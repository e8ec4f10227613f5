namespace Dranera.PocketTroopers.Communication.DataTransferObjects
{
    /// <summary>
    /// The answer to an operation that changes the army.
    /// </summary>
    public class ArmyOperationDTO : PlayerResourcesDTO
    {
        /// <summary>
        /// The army after the operation.
        /// </summary>
        public ArmyDTO Army { get; set; }
    }
}
