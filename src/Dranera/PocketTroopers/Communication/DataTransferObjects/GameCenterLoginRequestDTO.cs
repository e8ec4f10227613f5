namespace Dranera.PocketTroopers.Communication.DataTransferObjects
{
    /// <summary>
    /// A login with Game Center.
    /// </summary>
    public class GameCenterLoginRequestDTO : SocialLoginRequestDTO
    {
        /// <summary>
        /// The Game Center identity signature.
        /// </summary>
        public string GameCenterSignature { get; set; }

        /// <summary>
        /// The URL of the key that checks the signature.
        /// </summary>
        public string PublicKeyUrl { get; set; }

        /// <summary>
        /// The salt of the signature.
        /// </summary>
        public string Salt { get; set; }

        /// <summary>
        /// When the signature was made.
        /// </summary>
        public ulong SignatureTimestamp { get; set; }
    }
}
