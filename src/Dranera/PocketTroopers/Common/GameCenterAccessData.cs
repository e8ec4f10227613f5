namespace Dranera.PocketTroopers.Common
{
    /// <summary>
    /// The sign-in of Game Center: the signature the server verifies with Apple's public key.
    /// </summary>
    public sealed class GameCenterAccessData : SocialNetworkAccessData
    {
        public GameCenterAccessData(string userId, string gameCenterSignature, string publicKeyUrl, string salt, ulong signatureTimestamp)
            : base(userId)
        {
            GameCenterSignature = gameCenterSignature;
            PublicKeyUrl = publicKeyUrl;
            Salt = salt;
            SignatureTimestamp = signatureTimestamp;
        }

        public string GameCenterSignature { get; private set; }

        public string PublicKeyUrl { get; private set; }

        public string Salt { get; private set; }

        public ulong SignatureTimestamp { get; private set; }
    }
}
