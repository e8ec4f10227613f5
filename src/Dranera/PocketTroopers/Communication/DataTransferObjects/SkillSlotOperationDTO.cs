namespace Dranera.PocketTroopers.Communication.DataTransferObjects
{
    /// <summary>
    /// The answer to an operation on a skill slot.
    /// </summary>
    public class SkillSlotOperationDTO : PlayerResourcesDTO
    {
        /// <summary>
        /// The slot after the operation.
        /// </summary>
        public SkillSlotDTO Slot { get; set; }
    }
}
