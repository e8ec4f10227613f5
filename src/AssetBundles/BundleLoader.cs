namespace AssetBundles
{
    /// <summary>
    /// The screens of the asset bundles download.
    /// </summary>
    public static class BundleLoader
    {
        /// <summary>
        /// The screen shown while the asset bundles download; it keeps the player waiting until
        /// every bundle is cached.
        /// </summary>
        public sealed class BundleLoaderScreen : LazyPersistentSingleton<BundleLoaderScreen>
        {
            /// <summary>
            /// Gets a value indicating whether the screen is shown.
            /// </summary>
            public bool IsShown { get; private set; }

            public void Show()
            {
                this.IsShown = true;
                this.gameObject.SetActive(true);
            }

            public void Hide()
            {
                this.IsShown = false;
                this.gameObject.SetActive(false);
            }
        }
    }
}
