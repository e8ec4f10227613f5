// Stand-in for the game server: one player's account as the server keeps it.
namespace GameServer
{
    /// <summary>A registered device's account.</summary>
    public sealed class Account
    {
        public Account(string deviceId, string authToken)
        {
            DeviceId = deviceId;
            AuthToken = authToken;
        }

        public string DeviceId { get; }

        public string AuthToken { get; }
    }
}
