	/// <summary>
	/// Social login data extended with the Game Center signature, public key URL, salt and
	/// signature timestamp.
	/// </summary>
	public class GameCenterLoginData : SocialNetworkLoginData
	{
		public GameCenterLoginData()
		{
		}

		public string GameCenterSignature { get; set; }

		public string PublicKeyUrl { get; set; }

		public string Salt { get; set; }

		public ulong SignatureTimestamp { get; set; }
	}
