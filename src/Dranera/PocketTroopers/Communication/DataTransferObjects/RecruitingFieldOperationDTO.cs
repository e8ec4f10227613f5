namespace Dranera.PocketTroopers.Communication.DataTransferObjects
{
    /// <summary>
    /// The answer to an operation on the recruiting field.
    /// </summary>
    public class RecruitingFieldOperationDTO : PlayerResourcesDTO
    {
        /// <summary>
        /// The recruiting field after the operation.
        /// </summary>
        public RecruitingFieldDTO RecruitingField { get; set; }
    }
}
