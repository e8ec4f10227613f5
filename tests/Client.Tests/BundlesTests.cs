using System;
using System.Linq;
using System.Reflection;
using System.Threading;
using Dranera.Unity.Common.Core;
using GameServer;
using Start;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>
/// The bootstrap scene's asset bundles against the bundle storage's stand-in: the configuration is downloaded,
/// the bundles not cached yet are downloaded, then the Initialization scene is loaded with its bundles.
/// </summary>
[Collection("Game")]
public class BundlesTests
{
    private const float TimeLimitSeconds = 60f;

    [Fact]
    public void FirstRunDownloadsTheBundlesThenLoadsTheInitializationScene()
    {
        using (var server = new GameServerHost())
        {
            server.Start();
            var storage = ConfigurationManager<AppConfiguration>.Configuration.AssetBundlesStorageConnections;
            // The storage can't be reached at first: the no-connection popup shows and its button retries.
            storage.Connections[storage.ActiveConnectionName] = server.BaseUrl + "/nowhere";
            EngineLoop.Reset();

            // The bootstrap scene's manager is set to download every bundle on its start.
            // The bootstrap scene before Initialization (its name is not in the source).
            SceneManager.LoadScene("Loader");
            EngineLoop.RunFrame();
            var manager = SceneObjects.Create<AssetBundlesManager>();
            typeof(AssetBundlesManager).GetField("loadAllAssetBundlesOnAwake", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(manager, true);
            Assert.True(EngineLoop.RunUntil(() => NotificationPopup.Instance.IsActive, TimeLimitSeconds));
            storage.Connections[storage.ActiveConnectionName] = server.BaseUrl + "/bundles";
            EngineLoop.ClickGUIButton(Loc.GetTranslation("ErrorMessages", "NoConnectionButton"));

            Assert.True(EngineLoop.RunUntil(() => SceneManager.GetActiveScene().name == Scene.Initialization.ToString(), TimeLimitSeconds),
                "The scene is " + SceneManager.GetActiveScene().name);
            Assert.True(manager.IsConfigurationLoaded);
            var bundle = Assert.Single(manager.LoadedResourceBundles);
            Assert.Equal("initialization_sd", bundle.BundleName);
        }
    }

    [Fact]
    public void BundleOfAResourceLoadsOnDemandAndLeavesForASceneThatDoesNotNeedIt()
    {
        using (var server = new GameServerHost())
        {
            var manager = StartLoader(server);

            AssetBundleWrapper loaded = null;
            manager.LoadAssetBundleForResource("LoadingScreen", wrapper => loaded = wrapper);
            Assert.True(EngineLoop.RunUntil(() => loaded != null, TimeLimitSeconds));
            Assert.NotNull(loaded.DownloadedAssetBundle);
            Assert.Same(loaded, Assert.Single(manager.LoadedResourceBundles));

            var prepared = false;
            manager.PrepareAssetBundlesForScene(Scene.MilitaryBase.ToString(), bundles => prepared = true);
            Assert.True(EngineLoop.RunUntil(() => prepared, TimeLimitSeconds));
            Assert.Empty(manager.LoadedResourceBundles);
        }
    }

    [Fact]
    public void ASecondRequestForABundleBeingDownloadedIsAnsweredToo()
    {
        using (var server = new GameServerHost())
        {
            var manager = StartLoader(server);

            // The storage holds the bundle's answer until both requests are made, so the second finds it in flight.
            var answer = new ManualResetEventSlim();
            server.Logged += line => { if (line.Contains(".unity3d")) answer.Wait(TimeSpan.FromSeconds(TimeLimitSeconds)); };
            AssetBundleWrapper first = null;
            AssetBundleWrapper second = null;
            manager.LoadAssetBundleForResource("LoadingScreen", wrapper => first = wrapper);
            manager.LoadAssetBundleForResource("LoadingScreen", wrapper => second = wrapper);
            answer.Set();
            Assert.True(EngineLoop.RunUntil(() => first != null && second != null, TimeLimitSeconds));
            Assert.Same(first, second);
        }
    }

    /// <summary>
    /// Starts the storage's stand-in and the bootstrap scene's manager, and waits for the bundles' configuration.
    /// </summary>
    private static AssetBundlesManager StartLoader(GameServerHost server)
    {
        server.Start();
        var storage = ConfigurationManager<AppConfiguration>.Configuration.AssetBundlesStorageConnections;
        storage.Connections[storage.ActiveConnectionName] = server.BaseUrl + "/bundles";
        EngineLoop.Reset();
        SceneManager.LoadScene("Loader");
        EngineLoop.RunFrame();
        var manager = SceneObjects.Create<AssetBundlesManager>();
        Assert.True(EngineLoop.RunUntil(() => manager.IsConfigurationLoaded, TimeLimitSeconds));
        return manager;
    }
}
