namespace Dranera.PocketTroopers.Common
{
    /// <summary>
    /// Where a sprite of the interface is found: the atlas that holds it and its name there.
    /// </summary>
    public sealed class SpriteInfo
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="SpriteInfo"/> class.
        /// </summary>
        /// <param name="atlas">The atlas that holds the sprite.</param>
        /// <param name="spriteName">Name of the sprite in the atlas.</param>
        public SpriteInfo(UIAtlas atlas, string spriteName)
        {
            Atlas = atlas;
            SpriteName = spriteName;
        }

        /// <summary>
        /// Gets the atlas that holds the sprite.
        /// </summary>
        public UIAtlas Atlas { get; private set; }

        /// <summary>
        /// Gets the name of the sprite in the atlas.
        /// </summary>
        public string SpriteName { get; private set; }
    }
}
