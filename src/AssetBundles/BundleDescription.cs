namespace AssetBundles
{
    /// <summary>
    /// Describes one downloadable bundle: its file name, the content description it carries, the
    /// texture definition it was built for, its CRC and its size in bytes.
    /// </summary>
    public class BundleDescription
    {
        public string Name { get; set; }

        /// <summary>
        /// The name of the <see cref="BundleContentDescription"/> that lists this bundle's content.
        /// Bundles built for different texture definitions share one content description.
        /// </summary>
        public string ContentDescriptionName { get; set; }

        public TexturesDefinition TexturesDefinition { get; set; }

        /// <summary>
        /// The CRC the downloaded bundle is checked against; 0 skips the check.
        /// </summary>
        public uint CRC { get; set; }

        /// <summary>
        /// The size of the bundle file in bytes.
        /// </summary>
        public float Size { get; set; }
    }
}
