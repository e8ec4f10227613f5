namespace Dranera.PocketTroopers.Communication.DataTransferObjects
{
    /// <summary>
    /// The social networks the player is connected to.
    /// </summary>
    public class SocialConnectionsDTO
    {
        /// <summary>
        /// The VK connection, null when not connected.
        /// </summary>
        public SocialConnectionDTO Vk { get; set; }

        /// <summary>
        /// The Facebook connection, null when not connected.
        /// </summary>
        public SocialConnectionDTO Facebook { get; set; }

        /// <summary>
        /// The Game Center connection, null when not connected.
        /// </summary>
        public SocialConnectionDTO GameCenter { get; set; }

        /// <summary>
        /// The Google Play connection, null when not connected.
        /// </summary>
        public SocialConnectionDTO Google { get; set; }
    }
}
