namespace Dranera.PocketTroopers.Communication.DataTransferObjects
{
    /// <summary>
    /// A mission of a VIP campaign stage.
    /// </summary>
    public class VipCampaignMissionDTO
    {
        /// <summary>
        /// The mission id.
        /// </summary>
        public string Id { get; set; }

        /// <summary>
        /// Whether the mission is completed.
        /// </summary>
        public bool IsCompleted { get; set; }
    }
}
