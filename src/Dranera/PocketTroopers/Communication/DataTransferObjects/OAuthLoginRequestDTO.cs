namespace Dranera.PocketTroopers.Communication.DataTransferObjects
{
    /// <summary>
    /// A login with an OAuth social network.
    /// </summary>
    public class OAuthLoginRequestDTO : SocialLoginRequestDTO
    {
        /// <summary>
        /// The access token the social network gave the client.
        /// </summary>
        public string ClientAccessToken { get; set; }
    }
}
