namespace Dranera.PocketTroopers.Common
{
    using UnityEngine;

    /// <summary>
    /// Finds the sprites of the interface in the atlases of the scene.
    /// </summary>
    public sealed class SpriteManager : Singleton<SpriteManager>
    {
        [SerializeField]
        [Tooltip("Atlases searched for a sprite, in this order.")]
        private UIAtlas[] atlases = new UIAtlas[0];

        /// <summary>
        /// Gets the first atlas that holds a sprite of the name.
        /// </summary>
        /// <param name="spriteName">Name of the sprite.</param>
        /// <returns>Where the sprite is, or null when no atlas holds it.</returns>
        public SpriteInfo GetSpriteInfo(string spriteName)
        {
            foreach (var atlas in atlases)
            {
                if (atlas != null && atlas.GetSprite(spriteName) != null)
                {
                    return new SpriteInfo(atlas, spriteName);
                }
            }

            return null;
        }
    }
}
