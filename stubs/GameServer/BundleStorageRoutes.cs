// Stand-in for the game server: the asset bundle storage (the bundles' info.json and blank bundles).
using AssetBundles;

namespace GameServer
{
    /// <summary>
    /// GET /bundles/AssetBundles/{version}/{platform}/info.json answers the bundles' configuration: one bundle
    /// per texture definition, both holding the loading screen's assets needed by the Initialization scene.
    /// GET /bundles/AssetBundles/{version}/{platform}/{bundleVersion}/{bundleFile} answers a blank bundle.
    /// </summary>
    public static class BundleStorageRoutes
    {
        /// <summary>The bundles' version, the cache key of their downloads.</summary>
        public const int BundlesVersion = 1;

        public static void Register(GameServerHost host)
        {
            host.Routes.Add("GET", "/bundles/AssetBundles/{version}/{platform}/info.json", request => ServerResponse.Json(CreateConfiguration()));
            host.Routes.Add("GET", "/bundles/AssetBundles/{version}/{platform}/{bundleVersion}/{bundleFile}", request => new ServerResponse(200, string.Empty));
        }

        public static BundlesConfig CreateConfiguration()
        {
            var config = new BundlesConfig { Version = BundlesVersion };
            AddBundle(config, "initialization_sd", TexturesDefinition.Standard);
            AddBundle(config, "initialization_hd", TexturesDefinition.High);
            return config;
        }

        /// <summary>A bundle and its content, of the same name as the client looks a resource's bundle up by it.</summary>
        private static void AddBundle(BundlesConfig config, string name, TexturesDefinition texturesDefinition)
        {
            var content = new BundleContentDescription { Name = name };
            content.RequiredForScenes.Add("Initialization");
            content.ContainedAssets.Add("LoadingScreen");
            config.BundleContentDescriptors.Add(content);
            config.BundleDescriptors.Add(new BundleDescription { Name = name, ContentDescriptionName = name, TexturesDefinition = texturesDefinition, Size = 1024 });
        }
    }
}
