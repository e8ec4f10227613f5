/*
 * Holds one bundle's name together with the scenes that require it and the assets it contains;
 * both lists start empty rather than null.
 */
using System.Collections.Generic;

namespace AssetBundles
{
    public class BundleContentDescription
    {
        public BundleContentDescription()
        {
            this.RequiredForScenes = new List<string>();
            this.ContainedAssets = new List<string>();
        }

        public string Name { get; set; }
        public List<string> RequiredForScenes { get; set; }
        public List<string> ContainedAssets { get; set; }
    }
}
