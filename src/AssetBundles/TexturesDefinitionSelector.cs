using UnityEngine;

namespace AssetBundles
{
    /// <summary>
    /// Chooses which texture resolution of the bundles the device downloads.
    /// </summary>
    public static class TexturesDefinitionSelector
    {
        /// <summary>
        /// Screens whose longer side has more pixels than this get high-definition textures.
        /// </summary>
        private const int StandardDefinitionMaxScreenSize = 1280;

        public static TexturesDefinition GetTargetTexturesDefinition()
        {
            var screenSize = Mathf.Max(Screen.width, Screen.height);
            return screenSize > StandardDefinitionMaxScreenSize ? TexturesDefinition.High : TexturesDefinition.Standard;
        }
    }
}
