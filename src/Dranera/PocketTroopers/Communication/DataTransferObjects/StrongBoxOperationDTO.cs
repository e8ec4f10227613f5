namespace Dranera.PocketTroopers.Communication.DataTransferObjects
{
    /// <summary>
    /// The answer to emptying the strong box.
    /// </summary>
    public class StrongBoxOperationDTO : PlayerResourcesDTO
    {
        /// <summary>
        /// The strong box after the operation.
        /// </summary>
        public StrongBoxDTO StrongBox { get; set; }
    }
}
