namespace Dranera.PocketTroopers.Common
{
    /// <summary>
    /// How the game shows a social network: its shown name, picture and icon.
    /// </summary>
    public sealed class SocialNetworkInfo
    {
        public SocialNetworkInfo(SocialNetworkName name, string displayName, string pictureName, string iconName)
        {
            this.Name = name;
            this.DisplayName = displayName;
            this.PictureName = pictureName;
            this.IconName = iconName;
        }

        public SocialNetworkName Name { get; private set; }

        /// <summary>
        /// The localized name of the network.
        /// </summary>
        public string DisplayName { get; private set; }

        /// <summary>
        /// The sprite of the network's big picture.
        /// </summary>
        public string PictureName { get; private set; }

        /// <summary>
        /// The sprite of the network's icon.
        /// </summary>
        public string IconName { get; private set; }
    }
}
