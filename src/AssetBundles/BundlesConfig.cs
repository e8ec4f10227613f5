using System;
using System.Collections.Generic;
using System.Linq;

namespace AssetBundles
{
    /// <summary>
    /// The bundles configuration downloaded as info.json: the bundles version, every bundle built
    /// and the content descriptions they refer to.
    /// </summary>
    public class BundlesConfig
    {
        public BundlesConfig()
        {
            this.BundleDescriptors = new List<BundleDescription>();
            this.BundleContentDescriptors = new List<BundleContentDescription>();
        }

        /// <summary>
        /// The version of the bundles; it is part of their URLs and of the cache key.
        /// </summary>
        public int Version { get; set; }

        public List<BundleDescription> BundleDescriptors { get; set; }

        public List<BundleContentDescription> BundleContentDescriptors { get; set; }

        /// <summary>
        /// Finds the bundle with the given name; throws when there is none.
        /// </summary>
        public BundleDescription FindDescriptor(string bundleName)
        {
            var descriptor = this.BundleDescriptors.FirstOrDefault(d => d.Name == bundleName);
            if (descriptor == null)
            {
                throw new ArgumentException(string.Format("There is no asset bundle {0} in the configuration version {1}.", bundleName, this.Version));
            }

            return descriptor;
        }

        /// <summary>
        /// Finds the content description with the given name; throws when there is none.
        /// </summary>
        public BundleContentDescription FindContentDescriptor(string contentDescriptionName)
        {
            var descriptor = this.BundleContentDescriptors.FirstOrDefault(d => d.Name == contentDescriptionName);
            if (descriptor == null)
            {
                throw new ArgumentException(string.Format("There is no asset bundle content description {0} in the configuration version {1}.", contentDescriptionName, this.Version));
            }

            return descriptor;
        }

        /// <summary>
        /// Gets the bundles built for the given texture definition.
        /// </summary>
        public IEnumerable<BundleDescription> GetAllBundlesForTargetTextureDefinition(TexturesDefinition texturesDefinition)
        {
            return this.BundleDescriptors.Where(d => d.TexturesDefinition == texturesDefinition);
        }
    }
}
