/*
 * Downloads versioned asset bundles and tracks which scenes and resources need which bundle.
 * AssetBundlesManager fetches the bundle configuration JSON, passes it to AssetBundleLoader
 * through Initialize, and builds one AssetBundleWrapper per configured bundle; later scene or
 * resource requests hand lists of those wrappers to LoadAssetBundles. The loader starts a
 * coroutine for each wrapper that is not already downloading and records the result on the
 * wrapper. It then raises AssetBundleLoadedEvent, which the manager uses to fill its loaded list,
 * and fires every waiting request whose bundles have all finished, with or without error.
 * AssetBundlePathHelper builds the paths both classes use from the configured storage URL, app
 * version and platform, and network failures show a popup whose close retries the step.
 */
using AssetBundles;
using Dranera.Unity.Common.Core;
using I2.Loc;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;

public sealed class AssetBundleLoader : LazyPersistentSingleton<AssetBundleLoader>
{
    /// <summary>
    /// A download times out once the combined progress has stayed unchanged for more than this many
    /// seconds, as measured by CheckForTimeout.
    /// </summary>
    private const float CONNECTION_TIMEOUT_TIME = 20f;

    /// <summary>
    /// WWW requests in flight; each is added when its download starts and removed as soon as its
    /// wait loop ends, so progress and the bundle count reflect only running downloads.
    /// </summary>
    private readonly List<WWW> activeWWWCalls = new List<WWW>();

    /// <summary>
    /// Pending requests, one per LoadAssetBundles call that had an unfinished bundle;
    /// CheckForAssetBundleCallbackCompletion fires and removes each one once all of its wrappers
    /// report IsDownloaded.
    /// </summary>
    private readonly List<AssetBundleLoadingCallback> assetBundleLoadingCallbacks = new List<AssetBundleLoadingCallback>();

    /// <summary>
    /// Set only by Initialize; supplies the bundle version used in URLs and cache lookups, and the
    /// per-bundle CRC and size.
    /// </summary>
    private AssetBundles.BundlesConfig configuration;

    [SerializeField]
    private bool skipLoadingInEditor = true;

    private bool isInitialized;
    /// <summary>
    /// One flag shared by every download coroutine: once any watchdog sets it, each running
    /// download loop exits on its next frame and takes the timeout branch, and it stays set until a
    /// timeout retry clears it.
    /// </summary>
    private bool isTimeout;

    /// <summary>
    /// Pairs a caller's list of wrappers with its completion action; the stored list is the
    /// caller's own instance, so IsComplete reads wrapper state as any download changes it.
    /// </summary>
    private class AssetBundleLoadingCallback
    {
        private readonly Action<IEnumerable<AssetBundleWrapper>> completeCallback;
        private readonly List<AssetBundleWrapper> assetBundlesRequired;

        public AssetBundleLoadingCallback(List<AssetBundleWrapper> assetBundlesRequired, Action<IEnumerable<AssetBundleWrapper>> callback)
        {
            this.assetBundlesRequired = assetBundlesRequired;
            this.completeCallback = callback;
        }

        public bool IsComplete
        {
            get
            {
                // A wrapper counts as done when it holds a bundle or finished with an error, so a
                // request can complete even though some of its downloads failed.
                return this.assetBundlesRequired.All(a => a.IsDownloaded);
            }
        }

        public List<AssetBundleWrapper> AssetBundlesRequired
        {
            get
            {
                return this.assetBundlesRequired;
            }
        }

        public void FireCompleteCallback()
        {
            this.completeCallback(this.AssetBundlesRequired);
        }
    }

    public event Action<AssetBundleWrapper> AssetBundleLoadedEvent;

    /// <summary>
    /// Used in this class only to tag analytics events with whether the device is on mobile data.
    /// </summary>
    private bool IsCarrierDataNetworkType { get { return Application.internetReachability == NetworkReachability.ReachableViaCarrierDataNetwork; } }

    private void Awake()
    {
        // Keeps the loader alive across scene loads so its download coroutines, which belong to
        // this MonoBehaviour, are not stopped when a scene changes.
        DontDestroyOnLoad(gameObject);
    }

    /// <summary>
    /// Must run before LoadAssetBundles or GetTotalSizeToDownload, which throw otherwise; the
    /// manager calls it right after deserializing the configuration.
    /// </summary>
    public void Initialize(AssetBundles.BundlesConfig config)
    {
        this.configuration = config;
        this.isInitialized = true;
    }

    /// <summary>
    /// Downloads the bundles if not already downloaded - otherwise immediatly hit the call back.
    /// </summary>
    public void LoadAssetBundles(List<AssetBundleWrapper> assetBundles,
                                               Action<IEnumerable<AssetBundleWrapper>> completeCallback)
    {
        if (!this.isInitialized)
        {
            throw new InvalidOperationException("Can't load asset bundle. Asset bundle loader is not initialized.");
        }

        // An empty list leaves this true, so the callback runs immediately with the empty list; a
        // wrapper that ended with an error also counts as downloaded here.
        bool allBundlesDownloaded = true;
        foreach (AssetBundleWrapper bundle in assetBundles)
        {
            if (!bundle.IsDownloaded)
            {
                allBundlesDownloaded = false;
                break;
            }
        }

        if (allBundlesDownloaded)
        {
            Logger.Log("All bundles are already downloaded - hitting callback!", "ASSET_BUNDLES");
            // The callback runs synchronously inside this call, before LoadAssetBundles returns,
            // not on a later frame.
            completeCallback(assetBundles);
        }
        else
        {
            // A callback is registered whenever at least one bundle is not yet downloaded,
            // including when every bundle is already in flight for an earlier request.
            var needCompleteCallback = assetBundles.Any(a => !a.IsDownloaded);
            if (needCompleteCallback)
            {
                this.assetBundleLoadingCallbacks.Add(new AssetBundleLoadingCallback(assetBundles, completeCallback));
            }

            foreach (AssetBundleWrapper bundle in assetBundles)
            {
                // BundleIsBeingDownloaded stops two requests that share a wrapper from starting
                // two coroutines for it; the later request only waits through its registered
                // callback.
                if (!bundle.BundleIsBeingDownloaded)
                {
                    bundle.BundleIsBeingDownloaded = true;
                    StartLoadingAssetBundle(bundle);
                }
                else
                {
                    Logger.Log("Request included asset bundle that is currently being downloaded - will wait for it to finish...", "ASSET_BUNDLES");
                }
            }
        }
    }

    /// <summary>
    /// Gets the current asset bundle progress. 0-1
    /// </summary>
    public float GetCurrentAssetBundleProgress()
    {
        float progress = 0;

        // Asset bundle progress
        foreach (WWW call in this.activeWWWCalls)
        {
            progress += call.progress;
        }

        // Asset bundle load
        int bundleLoadCount = this.assetBundleLoadingCallbacks.Sum(c => c.AssetBundlesRequired.Count(a => a.IsDownloaded));
        progress += bundleLoadCount;

        // For example, two downloads at 0.5 and 0.3 plus one finished bundle give (0.5 + 0.3 + 1)
        // / (2 + 1) = 0.6.
        return progress / (this.activeWWWCalls.Count + bundleLoadCount);
    }

    /// <summary>
    /// Sums the configured size of every wrapper in every pending request, finished ones included,
    /// so a bundle listed by two requests adds its size twice; the result is 0 when nothing is
    /// pending.
    /// </summary>
    public float GetTotalSizeToDownload()
    {
        if (!this.isInitialized)
        {
            throw new InvalidOperationException("Can't get total size to download. Asset bundle loader is not initialized.");
        }

        float totalSize = 0;
        foreach (var callback in this.assetBundleLoadingCallbacks)
        {
            foreach (var bundle in callback.AssetBundlesRequired)
            {
                totalSize += this.configuration.FindDescriptor(bundle.BundleName).Size;
            }
        }

        return totalSize;
    }

    /// <summary>
    /// Counts only downloads in flight, not bundles waiting in requests or already finished.
    /// </summary>
    public int GetTotalAssetBundlesToLoad()
    {
        return this.activeWWWCalls.Count;
    }

    private void StartLoadingAssetBundle(AssetBundleWrapper assetBundleWrapperDetails)
    {
        // Each call starts a fresh coroutine; retries from the error popups come back through
        // here.
        StartCoroutine(LoadAssetBundle(assetBundleWrapperDetails));
    }

    /// <summary>
    /// Samples the progress once per second and resets the timer whenever the value changes. The
    /// loop ends only by setting isTimeout or by being stopped by its download.
    /// </summary>
    private IEnumerator CheckForTimeout()
    {
        var time = Time.time;
        var progress = 0f;

        while (!this.isTimeout)
        {
            // Progress is first compared against 0, so a first sample above 0 resets the timer; if
            // progress then stays at, say, 0.4, the flag is set on the first once-a-second sample
            // more than 20 seconds after the last change, about 21 seconds.
            if (Mathf.Abs(GetCurrentAssetBundleProgress() - progress) < Mathf.Epsilon)
            {                
                if (Time.time - time > CONNECTION_TIMEOUT_TIME)
                {
                    this.isTimeout = true;
                    break;
                }
            }
            else
            {
                progress = GetCurrentAssetBundleProgress();
                time = Time.time;
            }

            yield return new WaitForSeconds(1);
        }
    }

    private IEnumerator LoadAssetBundle(AssetBundleWrapper assetBundleWrapperDetails)
    {
        // LoadFromCacheOrDownload needs the cache system ready, so the coroutine waits a frame at
        // a time until it is.
        while (!Caching.ready)
        {
            yield return null;
        }

        string bundleName = assetBundleWrapperDetails.BundleName;
        // The configuration version goes into both the URL path and the cache version below, so a
        // new version misses the cache and downloads again.
        string url = AssetBundlePathHelper.GetPathToAssetBundle(bundleName, this.configuration.Version);
        Logger.Log(string.Format("Going to download asset bundle [{0}] from url [{1}]. Cached bundle version [{2}]", bundleName, url, this.configuration.Version), "ASSET_BUNDLES");

        AssetBundles.BundleDescription bundleDescription = this.configuration.FindDescriptor(bundleName);
        uint bandleCRC = bundleDescription.CRC;
        // Unity skips its checksum check when the CRC passed to LoadFromCacheOrDownload is 0, so
        // the download still proceeds, with only a warning logged.
        if (bandleCRC == 0)
        {
            Logger.LogWarning(string.Format("Asset bundle's [{0}] CRC is 0.", bundleName), "ASSET_BUNDLES");
        }

        // The using block disposes this request when the coroutine leaves the block on any branch;
        // the retry actions start new coroutines with new requests rather than reusing this one.
        using (var www = WWW.LoadFromCacheOrDownload(url, this.configuration.Version, bandleCRC))
        {
            // Each download keeps a handle to its own watchdog so that stopping it leaves the
            // watchdogs of other concurrent downloads running.
            Coroutine timeoutCheck = StartCoroutine(CheckForTimeout());

            this.activeWWWCalls.Add(www);
            // Polls once per frame; the loop ends on a request error, on completion, or when any
            // watchdog has flagged a timeout.
            while (www.error == null && !www.isDone && !this.isTimeout)
            {
                yield return null;
            }

            // Removed before branching so progress and the active count stop including this
            // request even while a retry popup is open.
            this.activeWWWCalls.Remove(www);
            StopCoroutine(timeoutCheck);
            
            // Timeout is checked first, so a request that also reported an error is handled as a
            // timeout; BundleDownloadedWithError is not set here, so requests waiting on this
            // bundle stay pending until the retry finishes.
            if (this.isTimeout)
            {
                Logger.LogError(string.Format("Error download asset bundle [{0}] from url [{1}]! Error was:\n Connection timeout", bundleName, url), "ASSET_BUNDLES");
                AnalyticLogger.LogErrorLoadingAssetBundles(string.Format("Error download asset bundle [{0}] from url [{1}]! Error was:\n Connection timeout", bundleName, url), IsCarrierDataNetworkType, url);
                ShowNoConnectionPopup(() =>
                {
                    // The retry clears the shared timeout flag before restarting so the new
                    // download loop does not exit at once.
                    assetBundleWrapperDetails.BundleDownloadedWithError = false;
                    this.isTimeout = false;
                    StartLoadingAssetBundle(assetBundleWrapperDetails);
                });
            }
            else if (www.error != null)
            {                
                Logger.LogError(string.Format("Error download asset bundle [{0}] from url [{1}]! Error was:\n {2}", bundleName, url, www.error), "ASSET_BUNDLES");
                AnalyticLogger.LogErrorLoadingAssetBundles(string.Format("Error download asset bundle [{0}] from url [{1}]! Error was:\n {2}", bundleName, url, www.error), IsCarrierDataNetworkType, url);

                // Marks the wrapper finished so IsDownloaded reports true; waiting requests see
                // this at the next completion check, which runs when another download of this
                // loader ends.
                assetBundleWrapperDetails.BundleDownloadedWithError = true;

                // With no reachability at all the no-connection popup is used, otherwise the
                // carrier-data popup; both retries clear the error flag first, so IsDownloaded
                // goes back to false while the bundle downloads again.
                if (Application.internetReachability == NetworkReachability.NotReachable)
                {
                    ShowNoConnectionPopup(() =>
                    {
                        assetBundleWrapperDetails.BundleDownloadedWithError = false;
                        StartLoadingAssetBundle(assetBundleWrapperDetails);
                    });
                }
                else
                {   
                    ShowCarrierDataErrorPopup(() =>
                    {
                        assetBundleWrapperDetails.BundleDownloadedWithError = false;
                        StartLoadingAssetBundle(assetBundleWrapperDetails);
                    });
                }
            }
            else
            {
                AssetBundle downloadedBundle = www.assetBundle;

                // Completely received.

                // NOTE: this doesn't mean that the asset bundle was loaded successfully - that is a totally different thing
                if (downloadedBundle != null)
                {
                    Logger.Log(string.Format("Success! Finished download asset bundle [{0}] from url [{1}].", bundleName, url), "ASSET_BUNDLES");
                    assetBundleWrapperDetails.BundleDownloadedWithError = false;
                    this.AssetBundleLoaded(assetBundleWrapperDetails, downloadedBundle);
                }
                else
                {
                    // Unity didn't crash, but the bundle failed to load.                    
                    Logger.LogError(string.Format("Failure! Finished downloading asset bundle [{0}] from url [{1}], but there was no asset bundle!", bundleName, url), "ASSET_BUNDLES");
                    AnalyticLogger.LogErrorLoadingAssetBundles(string.Format("Failure! Finished downloading asset bundle [{0}] from url [{1}], but there was no asset bundle!", bundleName, url), IsCarrierDataNetworkType, url);
                    // BundleIsBeingDownloaded stays true on this path; the completion check below
                    // re-evaluates callbacks waiting on this bundle.
                    assetBundleWrapperDetails.BundleDownloadedWithError = true;
                    CheckForAssetBundleCallbackCompletion();
                }
            }
        }
    }

    /// <summary>
    /// Stores the bundle and clears the in-progress flag, then raises AssetBundleLoadedEvent before
    /// any request fires, so the manager has already added the wrapper to its loaded list when a
    /// completion callback runs.
    /// </summary>
    private void AssetBundleLoaded(AssetBundleWrapper assetBundleWrapperDetails, AssetBundle assetBundle)
    {
        assetBundleWrapperDetails.DownloadedAssetBundle = assetBundle;        
        assetBundleWrapperDetails.BundleIsBeingDownloaded = false;

        OnAssetBundleLoaded(assetBundleWrapperDetails);

        CheckForAssetBundleCallbackCompletion();
    }
    
    /// <summary>
    /// Iterates backwards so RemoveAt does not shift entries not yet visited; a request registered
    /// from inside a callback is appended past the current index and is not checked in this pass.
    /// </summary>
    private void CheckForAssetBundleCallbackCompletion()
    {     
        //We need to check each callback in case we have just finished loading asset bundles somewhere in the middle of the loading process;
        for (int i = this.assetBundleLoadingCallbacks.Count - 1; i >= 0; i--)
        {
            AssetBundleLoadingCallback callback = this.assetBundleLoadingCallbacks[i];
            if (callback.IsComplete)
            {
                Logger.Log("!!! Just finished loading all the asset bundles required! Hitting the callback now...", "ASSET_BUNDLES");

                // Each request fires once, since it is removed right after its callback returns.
                callback.FireCompleteCallback();
                this.assetBundleLoadingCallbacks.RemoveAt(i);
            }
        }
    }

    /// <summary>
    /// Every call adds its retry to the popup's Close handler but shows the popup only when it is
    /// not already open, so several downloads failing together share one popup and closing it runs
    /// all of their retries.
    /// </summary>
    private void ShowNoConnectionPopup(Action onRetry)
    {
        var popup = NotificationPopup.Instance;
        popup.Close += onRetry;

        if (!popup.IsActive)
        {
            NotificationPopup.Instance.Show(
                Loc.GetTranslation("ErrorMessages", "NoConnectionTitle"),
                Loc.GetTranslation("ErrorMessages", "NoConnectionText"),
                Loc.GetTranslation("ErrorMessages", "NoConnectionButton"));
        }
    }

    /// <summary>
    /// Follows the same pattern: the retry is added to Close and the popup is shown only if it is
    /// not already active.
    /// </summary>
    private void ShowCarrierDataErrorPopup(Action onRetry)
    {
        var popup = NotificationPopup.Instance;
        popup.Close += onRetry;

        if (!popup.IsActive)
        {
            NotificationPopup.Instance.Show(
                Loc.GetTranslation("ErrorMessages", "NoConnectionTitle"),
                Loc.GetTranslation("ErrorMessages", "NoConnectionText"),
                Loc.GetTranslation("ErrorMessages", "NoConnectionButton"));
        }
    }

    private void OnAssetBundleLoaded(AssetBundleWrapper assetBundle)
    {
        // Copied into a local so a handler removed between the null check and the call cannot
        // cause a null invocation.
        var handler = this.AssetBundleLoadedEvent;
        if (handler != null)
        {
            handler(assetBundle);
        }
    }
}
/// <summary>
/// Builds remote download paths, upload paths relative to the storage root, and local temp paths;
/// remote and upload directories share the layout AssetBundles/&lt;app
/// version&gt;/&lt;platform&gt;/, and each bundle file sits in a further folder named by the bundle
/// version.
/// </summary>
public class AssetBundlePathHelper
{
    private const string INFO_FILE_NAME = "info.json";

    private const string ASSET_BUNDLE_EXTENSION = ".unity3d";

    private const string LOCAL_ASSET_BUNDLES_FOLDIER = "AssetBundles";
    private const string REMOTE_ASSET_BUNDLES_FOLDIER = "AssetBundles";   

    public static string GetPathToInfoFile()
    {
        return string.Format("{0}{1}", GetAssetBundlesDirectory(), INFO_FILE_NAME);
    }

    public static string GetPathToAssetBundle(string bundleName, int bundleVersion)
    {
        // For example, bundle version 7 and name ui give <directory>7/ui.unity3d, the same URL the
        // manager queries the cache with.
        return string.Format("{0}{1}/{2}", GetAssetBundlesDirectory(), bundleVersion, bundleName + ASSET_BUNDLE_EXTENSION);
    }

    public static string GetUploadPathToInfoFile(RuntimePlatform platform)
    {
        return string.Format("{0}{1}", GetUploadAssetBundlesDirectory(platform), INFO_FILE_NAME);
    }

    public static string GetUploadPathToAssetBundle(string bundleName, int bundleVersion, RuntimePlatform platform)
    {
        return string.Format("{0}{1}/{2}", GetUploadAssetBundlesDirectory(platform), bundleVersion, bundleName + ASSET_BUNDLE_EXTENSION);
    }

    public static string GetLocalPathToInfoFile(RuntimePlatform platform)
    {
        return string.Format("{0}{1}", GetTempLocalAssetBundlesDirectory(platform), INFO_FILE_NAME);
    }

    public static string[] GetLocalAssetBundleFiles(RuntimePlatform platform)
    {
        // Returns an empty array instead of throwing when the temp folder does not exist; only
        // .unity3d files directly inside the folder are listed.
        string localAssetBundlesPath = GetTempLocalAssetBundlesDirectory(platform);

        var localAssetBundleFiles = new string[0];
        if (Directory.Exists(localAssetBundlesPath))
        {            
            localAssetBundleFiles = Directory.GetFiles(GetTempLocalAssetBundlesDirectory(platform), "*" + ASSET_BUNDLE_EXTENSION, SearchOption.TopDirectoryOnly);
        }

        return localAssetBundleFiles;
    }

    public static string GetTempLocalAssetBundlesDirectory(RuntimePlatform platform)
    {
        // A relative path one level above the working directory, for example
        // ../AssetBundles/Android/ for the Android platform.
        return string.Format("{0}/{1}/{2}/", "..", LOCAL_ASSET_BUNDLES_FOLDIER, platform);
    }

    private static string GetAssetBundlesDirectory()
    {
        string remoteUrlForCurrentBuild = ConfigurationManager<AppConfiguration>.Configuration.AssetBundlesStorageConnections.GetActiveUrl();
        // In the editor the Windows player folder is used, so editor runs fetch the Windows
        // bundles; the active storage URL comes from the app configuration.
        return string.Format("{0}/{1}/{2}/{3}/", remoteUrlForCurrentBuild, REMOTE_ASSET_BUNDLES_FOLDIER, GetVersionString(), (Application.isEditor ? RuntimePlatform.WindowsPlayer : Application.platform));
    }

    private static string GetUploadAssetBundlesDirectory(RuntimePlatform platform)
    {
        return string.Format("{0}/{1}/{2}/", REMOTE_ASSET_BUNDLES_FOLDIER, GetVersionString(), platform);
    }

    private static string GetVersionString()
    {
        string appVersion = ConfigurationManager<AppConfiguration>.Configuration.Version;
        // Spaces in the app version become underscores so the version can serve as one URL path
        // segment.
        return appVersion.Replace(" ", "_");
    }
}
/// <summary>
/// Per-bundle runtime state shared by manager and loader: BundleIsBeingDownloaded stops duplicate
/// downloads, while DownloadedAssetBundle and BundleDownloadedWithError together decide
/// IsDownloaded.
/// </summary>
public class AssetBundleWrapper
{
    public AssetBundleWrapper(string bundleName, bool bundleIsResources, string[] requiredForScenes)
    {
        this.BundleDownloadedWithError = false;
        this.DownloadedAssetBundle = null;
        this.BundleIsBeingDownloaded = false;

        this.BundleName = bundleName;
        this.BundleIsResources = bundleIsResources;
        this.RequiredForScenes = requiredForScenes;
    }

    public string BundleName 
    {
        get;
        private set; 
    }

    public string BundlePath 
    {
        get;
        set; 
    }
    
    public bool BundleIsResources 
    {
        get; 
        private set; 
    }
    
    public string[] RequiredForScenes 
    { 
        get; 
        private set; 
    }

    public bool BundleIsBeingDownloaded
    {
        get;
        set;
    }

    public AssetBundle DownloadedAssetBundle
    {
        get;
        set;
    }

    public bool IsDownloaded
    {
        // True after success or after a failed attempt, so code waiting on IsDownloaded must check
        // DownloadedAssetBundle to tell the two apart.
        get { return this.BundleDownloadedWithError || this.DownloadedAssetBundle != null; }
    }
    
    public bool BundleDownloadedWithError
    {
        get;
        set;
    }

    /// <summary>
    /// Exact, case-sensitive string match against the scene list given at construction.
    /// </summary>
    public bool IsNeededForScene(string sceneName)
    {
        foreach (string bundleSceneName in this.RequiredForScenes)
        {
            if (bundleSceneName == sceneName)
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Throws when no bundle is held, including after a failed download; otherwise passes the flag
    /// to Unity's AssetBundle.Unload and resets all state so the wrapper can be downloaded again.
    /// </summary>
    public void Unload(bool unloadallLoadedObjects)
    {
        if (this.DownloadedAssetBundle == null)
        {
            throw new InvalidOperationException(string.Format("Can't unload {0} bundle. Bundle is null.", BundleName));
        }

        this.DownloadedAssetBundle.Unload(unloadallLoadedObjects);
        this.BundleDownloadedWithError = false;
        this.DownloadedAssetBundle = null;
        this.BundleIsBeingDownloaded = false;
    }
}
/// <summary>
/// On Start it subscribes to the loader and then fetches the configuration; after that it maps
/// scenes and resources to wrappers, keeps loadedAssetBundles in step with the loader event, and
/// can download every uncached bundle before opening the first scene.
/// </summary>
public sealed class AssetBundlesManager : LazyPersistentSingleton<AssetBundlesManager>
{
    private const Scene FIRST_SCENE_TO_LOAD = Scene.Initialization;

    [SerializeField]
    private bool loadAllAssetBundlesOnAwake;

    private AssetBundles.BundlesConfig configuration;

    /// <summary>
    /// Built once the configuration arrives and null before that, which is why the scene methods
    /// check IsConfigurationLoaded first.
    /// </summary>
    private List<AssetBundleWrapper> allAssetBundles;

    /// <summary>
    /// Filled only from the loader's AssetBundleLoadedEvent and emptied by UnloadAssetBundle;
    /// membership tests use reference equality, which matches because the wrappers this class
    /// passes on come from allAssetBundles.
    /// </summary>
    private readonly List<AssetBundleWrapper> loadedAssetBundles = new List<AssetBundleWrapper>();

    public bool IsConfigurationLoaded
    {
        get { return this.configuration != null; }
    }

    public IEnumerable<AssetBundleWrapper> LoadedResourceBundles 
    { 
        get 
        {
            return this.loadedAssetBundles.Where(bundle => bundle.BundleIsResources);
        }
    }

    private bool IsCarrierDataNetworkType { get { return Application.internetReachability == NetworkReachability.ReachableViaCarrierDataNetwork; } }

    private void Awake()
    {
        DontDestroyOnLoad(gameObject);
    }

    private void Start()
    {
        AnalyticLogger.LogAssetBundleManagerStarted();

        // Subscribed before the configuration is requested, so every bundle load that succeeds is
        // recorded.
        LazyPersistentSingleton<AssetBundleLoader>.Instance.AssetBundleLoadedEvent += AssetBundleLoader_AssetBundleLoadedEvent;
        LoadAssetBundlesConfiguration();

        PlayerPrefs.DeleteKey("I2 Language");
        string language = LocalizationManager.CurrentLanguage;
    }

    public bool AreRequiredAssetBundlesCached(string sceneName)
    {
        if (!IsConfigurationLoaded)
        {
            throw new InvalidOperationException("Can't check required asset bundles. Bundles configuration was not loaded.");
        }

        List<AssetBundleWrapper> requiredBundles = GetSceneRequiredBundles(sceneName);
        // Checks the same URL and version the loader downloads with; a scene with no required
        // bundles counts as cached.
        bool areAllBundlesCached = requiredBundles.All(b => Caching.IsVersionCached(AssetBundlePathHelper.GetPathToAssetBundle(b.BundleName, configuration.Version), configuration.Version));

        Logger.Log(string.Format("Are required asset bundles for scene [{0}] cached: [{1}].", sceneName, areAllBundlesCached), "ASSET_BUNDLES");

        return areAllBundlesCached;
    }

    /// <summary>
    /// Unloads loaded bundles the scene does not need, then asks the loader only for the required
    /// bundles not already in memory.
    /// </summary>
    public void PrepareAssetBundlesForScene(string sceneName, Action<IEnumerable<AssetBundleWrapper>> completeCallback)
    {
        if (!IsConfigurationLoaded)
        {
            throw new InvalidOperationException("Can't prepare asset bundles. Bundles configuration was not loaded.");
        }

        List<AssetBundleWrapper> requiredBundles = GetSceneRequiredBundles(sceneName);

        Logger.Log(string.Format("Prepare asset bundles for scene [{0}]. Bundles to load: [{1}].", sceneName, requiredBundles.Count), "ASSET_BUNDLES");

        //Unload all non-required bundles;
        var bundlesToUnload = new List<AssetBundleWrapper>();
        // Unloads are collected first because UnloadAssetBundle removes from loadedAssetBundles,
        // which would break this foreach.
        foreach (AssetBundleWrapper loadedBundle in this.loadedAssetBundles)
        {
            if (!requiredBundles.Contains(loadedBundle))
            {
                Logger.Log(string.Format("Unloading asset bundle [{0}]. Not needed in the scene: [{1}].", loadedBundle.BundleName, sceneName), "ASSET_BUNDLES");

                bundlesToUnload.Add(loadedBundle);
            }
            else
            {
                Logger.Log(string.Format("Keeping asset bundle [{0}]. Bundle is already loaded in the memory.", loadedBundle.BundleName), "ASSET_BUNDLES");
            }
        }

        foreach (var assetBundleWrapper in bundlesToUnload)
        {
            // Passing false unloads the bundle data but leaves assets already loaded from it in
            // memory.
            UnloadAssetBundle(assetBundleWrapper, false);
        }

        //Load all required bundles
        var bundlesToLoad = new List<AssetBundleWrapper>();
        foreach (AssetBundleWrapper requiredBundle in requiredBundles)
        {
            if (!this.loadedAssetBundles.Contains(requiredBundle))
            {
                bundlesToLoad.Add(requiredBundle);                
            }
        }

        // If everything is already loaded the list is empty and the loader invokes the callback
        // immediately with it.
        LazyPersistentSingleton<AssetBundleLoader>.Instance.LoadAssetBundles(bundlesToLoad, completeCallback);
    }

    public void LoadAssetBundleForResource(string resourceName, Action<AssetBundleWrapper> completeCallback)
    {
        var wrapper = FindAssetBundleForResource(resourceName);
        // The caller receives the single wrapper it asked for rather than the loader's list; an
        // already loaded wrapper completes at once.
        LazyPersistentSingleton<AssetBundleLoader>.Instance.LoadAssetBundles(new List<AssetBundleWrapper> { wrapper }, loadedWrappers => { completeCallback(wrapper); });
    }

    public void UnloadAssetBundle(AssetBundleWrapper bundle, bool unloadAllAssets)
    {
        Logger.Log(string.Format("Unloading asset bundle [{0}]. UnloadAllAssets: [{1}]", bundle.BundleName, unloadAllAssets), "ASSET_BUNDLES");

        this.loadedAssetBundles.Remove(bundle);
        bundle.Unload(unloadAllAssets);
    }

    private void InitializeAssetBundles()
    {
        //Get asset bundles to download;
        TexturesDefinition textureDefinition = TexturesDefinitionSelector.GetTargetTexturesDefinition();
        // Only the bundles for the texture definition chosen for this device are wrapped.
        IEnumerable<BundleDescription> assetBundleDescriptors = this.configuration.GetAllBundlesForTargetTextureDefinition(textureDefinition);

        this.allAssetBundles = new List<AssetBundleWrapper>();
        foreach (BundleDescription bundleDescriptor in assetBundleDescriptors)
        {
            var bundleContentDescription = this.configuration.FindContentDescriptor(bundleDescriptor.ContentDescriptionName);
            // A bundle counts as a resources bundle when its content description lists at least
            // one asset.
            this.allAssetBundles.Add(new AssetBundleWrapper(bundleDescriptor.Name, bundleContentDescription.ContainedAssets.Count > 0, bundleContentDescription.RequiredForScenes.ToArray()));
        }
    }

    private int GetAllBundleSizeInMb()
    {
        float result = 0;
        foreach (var descr in this.configuration.BundleDescriptors)
        {
            result += descr.Size;
        }

        // Sums every configured bundle, not only uncached ones, divides by 1024 * 1024 and
        // truncates; for example 15,728,640 gives 15 and 1,500,000 gives 1.
        return (int)(result / (1024 * 1024));
    }

    private void LoadAssetBundlesConfiguration()
    {
        StartCoroutine(ConfigLoading());
    }

    private IEnumerator ConfigLoading()
    {
        string path = AssetBundlePathHelper.GetPathToInfoFile();
        Logger.Log(string.Format("Going to download bundle configuration from url [{0}].", path), "ASSET_BUNDLES");
        AnalyticLogger.LogStartDownloadingAssetBundlesConfiguration(path);

        string configData;
        using (WWW configBundle = new WWW(path))
        {
            yield return configBundle;

            if (configBundle.error == null)
            {
                configData = configBundle.text;
            }
            else
            {
                Logger.LogError(string.Format("Error in loading Asset Bundles configuration from {0}. Error : {1}", path, configBundle.error), "ASSET_BUNDLES");
                AnalyticLogger.LogErrorLoadingAssetBundlesConfiguration(configBundle.error, path);
                // Closing the popup restarts this coroutine from scratch, and yield break leaves
                // the configuration null, so the scene methods keep throwing until a retry
                // succeeds.
                this.ShowNoConnectionPopup(this.LoadAssetBundlesConfiguration);
                yield break;
            }
        }

        var serializer = new JSONSerializer();
        this.configuration = serializer.Deserialize<AssetBundles.BundlesConfig>(configData);
        // The loader is initialized before any wrapper exists or any download can be requested,
        // since LoadAssetBundles throws until then.
        LazyPersistentSingleton<AssetBundleLoader>.Instance.Initialize(this.configuration);
        Logger.Log(string.Format("Bundle configuration downloaded successfully. Bundles version [{0}].", this.configuration.Version), "ASSET_BUNDLES");
        AnalyticLogger.LogAssetBundlesConfigurationDownloaded(path, this.configuration.Version);

        InitializeAssetBundles();
        
        // With this flag off nothing is downloaded here, and bundles load only on later scene or
        // resource requests.
        if (this.loadAllAssetBundlesOnAwake)
        {
            DownloadNotCachedAssetBundles();
        }
    }
    
    private List<AssetBundleWrapper> GetSceneRequiredBundles(string sceneName)
    {
        var bundles = new List<AssetBundleWrapper>();

        // Find asset bundles containing a resource which belongs to selected scene
        foreach (AssetBundleWrapper bundle in this.allAssetBundles)
        {
            // Order follows the configuration, and a bundle needed by several scenes appears in
            // the list for each of them.
            if (bundle.RequiredForScenes.Contains(sceneName))
            {
                bundles.Add(bundle);
            }
        }       

        return bundles;
    }

    private void DownloadNotCachedAssetBundles()
    {
        var notCachedAssetBundles = new List<AssetBundleWrapper>();

        foreach (AssetBundleWrapper assetBundle in this.allAssetBundles)
        {
            string pathToBundle = AssetBundlePathHelper.GetPathToAssetBundle(assetBundle.BundleName, this.configuration.Version);
            if (!Caching.IsVersionCached(pathToBundle, this.configuration.Version))
            {
                notCachedAssetBundles.Add(assetBundle);
            }
        }

        if (notCachedAssetBundles.Count > 0)
        {
            Logger.Log("Not all asset bundles already downloaded and cashed.", "ASSET_BUNDLES");
            AnalyticLogger.LogNeedToDownloadAssetBundles(IsCarrierDataNetworkType, notCachedAssetBundles.Count);

            // On mobile data the download waits until the user closes a warning that shows the
            // total bundle size.
            if (IsCarrierDataNetworkType)
            {
                this.ShowCarrierDataWarningPopup(notCachedAssetBundles);
            }
            else
            {
                this.StartLoadingNotCachedAssetBundles(notCachedAssetBundles);
            }
        }
        else
        {
            Logger.Log("All asset bundles already downloaded and cashed.", "ASSET_BUNDLES");
            AnalyticLogger.LogAllAssetBundlesAlreadyCached();

            // When everything is cached, the first scene's bundles are loaded into memory and that
            // scene opens once they finish.
            PrepareAssetBundlesForScene(FIRST_SCENE_TO_LOAD.ToString(), (b) => { SceneManager.LoadScene(FIRST_SCENE_TO_LOAD.ToString()); });
        }        
    }

    private void ShowCarrierDataWarningPopup(List<AssetBundleWrapper> notCachedAssetBundles)
    {
        var popup = NotificationPopup.Instance;
        popup.Close += () => 
        {
            StartLoadingNotCachedAssetBundles(notCachedAssetBundles);
        };

        NotificationPopup.Instance.Show(                
                Loc.GetTranslation("ErrorMessages", "CarrierDataWarningCaption"),
                Loc.GetFormatedTranslation("ErrorMessages", "CarrierDataWarningMessage", GetAllBundleSizeInMb()),
                Loc.GetTranslation("ErrorMessages", "CarrierDataWarningButton"));        
    }

    private void StartLoadingNotCachedAssetBundles(List<AssetBundleWrapper> bundles)
    {
        AnalyticLogger.LogStartDownloadingAssetBundles(IsCarrierDataNetworkType, bundles.Count);

        // Keeps the screen on during the download; AssetBundlesCachedCallback restores the system
        // setting.
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
        BundleLoader.BundleLoaderScreen.Instance.Show();
        LazyPersistentSingleton<AssetBundleLoader>.Instance.LoadAssetBundles(bundles, 
                                                          this.AssetBundlesCachedCallback);
    }

    /// <summary>
    /// Runs once every bundle in the list has downloaded or failed; preparing the first scene then
    /// unloads loaded bundles it does not need, which stay in Unity's cache, and loads the scene.
    /// </summary>
    private void AssetBundlesCachedCallback(IEnumerable<AssetBundleWrapper> bundles)
    {
        AnalyticLogger.LogAllAssetBundlesDownloaded(IsCarrierDataNetworkType);
        PrepareAssetBundlesForScene(FIRST_SCENE_TO_LOAD.ToString(), (b) => { SceneManager.LoadScene(FIRST_SCENE_TO_LOAD.ToString()); });
        BundleLoader.BundleLoaderScreen.Instance.Hide();
        Screen.sleepTimeout = SleepTimeout.SystemSetting;
    }
    
    /// <summary>
    /// Unlike the loader's popup helper, this shows the popup on every call.
    /// </summary>
    private void ShowNoConnectionPopup(Action onRetry)
    {
        var popup = NotificationPopup.Instance;
        popup.Close += onRetry;
        NotificationPopup.Instance.Show(            
            Loc.GetTranslation("ErrorMessages", "NoConnectionTitle"),
            Loc.GetTranslation("ErrorMessages", "NoConnectionText"),
            Loc.GetTranslation("ErrorMessages", "NoConnectionButton"));
    }

    private AssetBundleWrapper FindAssetBundleForResource(string resourceName)
    {
        // The first content description that lists the resource decides the bundle, and the
        // wrapper with that name is returned; Find yields null when no wrapper matches.
        BundleContentDescription bundleConfig = configuration.BundleContentDescriptors.Find(d => d.ContainedAssets.Contains(resourceName));
        return allAssetBundles.Find(b => b.BundleName == bundleConfig.Name);
    }

    private void AssetBundleLoader_AssetBundleLoadedEvent(AssetBundleWrapper assetBundle)
    {
        // Raised only for successful downloads, so failed bundles are never added to the loaded
        // list.
        loadedAssetBundles.Add(assetBundle);
    }
}
