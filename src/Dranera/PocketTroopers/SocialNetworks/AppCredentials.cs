namespace Dranera.PocketTroopers.SocialNetworks
{
    /// <summary>
    /// Keys and ids of the store and of the third-party services the application uses. They come
    /// from the application settings, never from the code; an empty value leaves the service
    /// unconfigured.
    /// </summary>
    public sealed class AppCredentials
    {
        /// <summary>
        /// Gets or sets the Google Play public key that purchases are verified with.
        /// </summary>
        public string AndroidBase64ApiPublicKey { get; set; }

        /// <summary>
        /// Gets or sets the Fyber application id.
        /// </summary>
        public string FyberAppId { get; set; }

        /// <summary>
        /// Gets or sets the Fyber security token.
        /// </summary>
        public string FyberSecurityToken { get; set; }

        /// <summary>
        /// Gets or sets the store page of the application.
        /// </summary>
        public string StoreLink { get; set; }

        /// <summary>
        /// Gets or sets the Flurry application key.
        /// </summary>
        public string FlurryId { get; set; }

        /// <summary>
        /// Gets or sets the Localytics application key.
        /// </summary>
        public string LocalyticsId { get; set; }

        /// <summary>
        /// Gets or sets the MobileAppTracking advertiser id.
        /// </summary>
        public string MatAdviserId { get; set; }

        /// <summary>
        /// Gets or sets the MobileAppTracking conversion key.
        /// </summary>
        public string MatConversionKey { get; set; }

        /// <summary>
        /// Gets or sets the VK application id.
        /// </summary>
        public string VkAppId { get; set; }
    }
}
