using Newtonsoft.Json;

namespace Dranera.PocketTroopers.Communication.DataTransferObjects
{
    /// <summary>
    /// Asks the server to register the device as a new player.
    /// </summary>
    public class RegisterRequestDTO
    {
        /// <summary>
        /// The device id.
        /// </summary>
        public string DeviceId { get; set; }

        /// <summary>
        /// The device id for push notifications.
        /// </summary>
        public string PushWooshHardwareId { get; set; }

        /// <summary>
        /// The application bundle id.
        /// </summary>
        public string BundleId { get; set; }

        /// <summary>
        /// The name of the new army.
        /// </summary>
        public string ArmyName { get; set; }

        /// <summary>
        /// The player's country.
        /// </summary>
        public string Country { get; set; }

        /// <summary>
        /// The client version.
        /// </summary>
        public string ClientVersion { get; set; }

        /// <summary>
        /// The version of the game configuration the client holds.
        /// </summary>
        public string ClientConfigVersion { get; set; }

        /// <summary>
        /// The version of the campaign missions the client holds.
        /// </summary>
        public int CampaignMissionsVersion { get; set; }

        /// <summary>
        /// The version of the farm missions the client holds.
        /// </summary>
        public long FarmMissionsVersion { get; set; }

        /// <summary>
        /// The version of the boss missions the client holds.
        /// </summary>
        public long BossMissionsVersion { get; set; }

        /// <summary>
        /// The version of the ladder missions the client holds.
        /// </summary>
        public long LadderMissionVersion { get; set; }

        /// <summary>
        /// The version of the VIP campaign missions the client holds.
        /// </summary>
        public long VipCampaignMissionVersion { get; set; }

        /// <summary>
        /// The signature of <see cref="Data"/>.
        /// </summary>
        public string Signature { get; set; }

        /// <summary>
        /// The text that <see cref="Signature"/> signs: the fields that say which device asks, joined.
        /// </summary>
        [JsonIgnore]
        public string Data
        {
            get { return string.Join("|", this.DeviceId, this.BundleId, this.ClientVersion, this.ArmyName); }
        }
    }
}
