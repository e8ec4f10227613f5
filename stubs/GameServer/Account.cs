// Stand-in for the game server: one player's account as the server keeps it.
using Dranera.PocketTroopers.Communication.DataTransferObjects;

namespace GameServer
{
    /// <summary>A registered device's account: its device, token and the player's whole state.</summary>
    public sealed class Account
    {
        public Account(string deviceId, PlayerDTO player)
        {
            DeviceId = deviceId;
            Player = player;
        }

        public string DeviceId { get; }

        public string AuthToken => Player.AuthToken;

        /// <summary>The Pushwoosh hardware id the device sent last, where the server's pushes go.</summary>
        public string PushWooshHardwareId { get; set; }

        /// <summary>The player's state; routes change it as their requests say and answer with it.</summary>
        public PlayerDTO Player { get; }
    }
}
