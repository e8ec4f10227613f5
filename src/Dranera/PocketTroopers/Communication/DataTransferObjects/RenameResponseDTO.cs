namespace Dranera.PocketTroopers.Communication.DataTransferObjects
{
    /// <summary>
    /// The answer to renaming the army.
    /// </summary>
    public class RenameResponseDTO : PlayerResourcesDTO
    {
        /// <summary>
        /// The new name.
        /// </summary>
        public string ChangedName { get; set; }
    }
}
