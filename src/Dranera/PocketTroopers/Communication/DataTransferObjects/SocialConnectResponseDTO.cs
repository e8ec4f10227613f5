namespace Dranera.PocketTroopers.Communication.DataTransferObjects
{
    /// <summary>
    /// The answer to connecting a social network.
    /// </summary>
    public class SocialConnectResponseDTO : PlayerResourcesDTO
    {
        /// <summary>
        /// The new connection.
        /// </summary>
        public SocialConnectionDTO SocialConnection { get; set; }
    }
}
