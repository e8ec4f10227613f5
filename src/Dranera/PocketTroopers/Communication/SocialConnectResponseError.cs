namespace Dranera.PocketTroopers.Communication
{
    /// <summary>
    /// The error of connecting or relinking a social network account, with the names of the two
    /// armies involved so that the player can choose between them.
    /// </summary>
    public class SocialConnectResponseError : ResponseError
    {
        /// <summary>
        /// The name of the army of this device.
        /// </summary>
        public string DeviceArmyName { get; set; }

        /// <summary>
        /// The name of the army linked to the social network account.
        /// </summary>
        public string SocialAccountArmyName { get; set; }
    }
}
