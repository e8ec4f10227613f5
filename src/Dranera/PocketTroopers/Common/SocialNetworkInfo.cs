namespace Dranera.PocketTroopers.Common
{
    /// <summary>
    /// How a social network is shown: its name, its shown name, its picture and its icon.
    /// </summary>
    public sealed class SocialNetworkInfo
    {
        public SocialNetworkInfo(SocialNetworkName name, string displayName, string pictureName, string iconName)
        {
            Name = name;
            DisplayName = displayName;
            PictureName = pictureName;
            IconName = iconName;
        }

        public SocialNetworkName Name { get; private set; }

        public string DisplayName { get; private set; }

        public string PictureName { get; private set; }

        public string IconName { get; private set; }
    }
}
