namespace Dranera.PocketTroopers.Communication.DataTransferObjects
{
    /// <summary>
    /// Connects an OAuth social network.
    /// </summary>
    public class OAuthConnectRequestDTO : SocialConnectRequestDTO
    {
        /// <summary>
        /// The access token the social network gave the client.
        /// </summary>
        public string ClientAccessToken { get; set; }
    }
}
