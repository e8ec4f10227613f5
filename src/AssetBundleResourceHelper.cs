/*
 * Loads prefabs, textures and materials out of the asset bundles that AssetBundlesManager
 * provides, and caches each loaded object by its full path in a static dictionary that every
 * instance shares. A synchronous load scans the bundles that are already loaded for an asset named
 * after the path's file name without extension, and throws if no bundle has it. An async load
 * records its callback in a static pending list keyed by path and asks the manager to load the
 * bundle for that file name. When the bundle arrives, the asset is cached, every pending callback
 * for that path is fired, and then UnloadAssetBundle is called with false.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;

public class AssetBundleResourceHelper : IResourceHelper
{
    /// <summary>
    /// Keyed by the full path, including any appended extension, so "Units/Tank" loaded as a prefab
    /// is cached under "Units/Tank.prefab". Entries live until ClearResourcesCache runs.
    /// </summary>
    private static readonly Dictionary<string, UnityEngine.Object> resourceCache = new Dictionary<string, UnityEngine.Object>();

    /// <summary>
    /// Callbacks are Action&lt;T&gt; with differing T, so they are stored as object and cast back
    /// in CheckLoadRequests. Several requests for the same path may wait here at once.
    /// </summary>
    private static readonly List<KeyValuePair<string, object>> loadRequests = new List<KeyValuePair<string, object>>();

    public GameObject LoadPrefab(string path)
    {
        // The ".prefab" suffix stays in the cache key, but Load strips it again before it searches
        // the bundles.
        GameObject prefabResource = Load<GameObject>(path + ".prefab");
        return prefabResource;
    }

    public void LoadPrefabAsync(string path, Action<GameObject> completeCallback)
    {
        LoadAsync(path + ".prefab", completeCallback);
    }

    public Texture LoadTexture(string path)
    {
        Texture texture = Load<Texture>(path);
        return texture;
    }

    public void LoadTextureAsync(string path, Action<Texture> completeCallback)
    {
        LoadAsync(path, completeCallback);
    }

    public Material LoadMaterial(string path)
    {
        Material material = Load<Material>(path);
        return material;
    }

    public void LoadMaterialAsync(string path, Action<Material> completeCallback)
    {
        LoadAsync(path + ".mat", completeCallback);
    }

    public void ClearResourcesCache()
    {
        Logger.Log("Clearing resources cache loaded from asset bundles.", LogCategory.ASSET_BUNDLES, LogPriority.MEDIUM);
        resourceCache.Clear();
    }

    private T Load<T>(string path) where T : UnityEngine.Object
    {
        // A cache hit skips the bundle scan entirely. The cast throws InvalidCastException if the
        // same path was cached as a different type.
        if (resourceCache.ContainsKey(path))
        {
            return (T)resourceCache[path];
        }

        string name = Path.GetFileNameWithoutExtension(path);
        // The bundle list is copied to an array first, so the loop walks a snapshot of the loaded
        // bundles.
        AssetBundleWrapper[] assetBundles = LazyPersistentSingleton<AssetBundlesManager>.Instance.LoadedResourceBundles.ToArray();

        for (int i = 0; i < assetBundles.Length; i++)
        {
            AssetBundleWrapper wrapper = assetBundles[i];

            // Matching uses the file name only, and the first bundle that contains it wins.
            // "A/Icon" and "B/Icon" therefore resolve to the same asset, though each path gets its
            // own cache entry.
            if (wrapper.DownloadedAssetBundle.Contains(name))
            {
                Logger.Log("Just found an asset at [" + name + "] for asset bundle [" + wrapper.BundleName + "]!", LogCategory.ASSET_BUNDLES, LogPriority.MEDIUM);

                T resource = (T)wrapper.DownloadedAssetBundle.LoadAsset(name, typeof(T));
                AssertUtils.ResourceLoaded(resource, path, true);
                resourceCache[path] = resource;

                return resource;
            }
        }

        // If we've reached here, we didn't find the resource in any bundle. This means that either a) we haven't loaded the bundle at all
        // or b) the resource doesn't exist 
        throw new InvalidOperationException("Couldn't find the asset [" + path + "] aka (" + name + ") in any of the [" + assetBundles.Length + "] asset bundles");
    }

    /// <summary>
    /// Completes at once from the cache; otherwise completion waits for the manager's bundle
    /// callback.
    /// </summary>
    private void LoadAsync<T>(string path, Action<T> completeCallback) where T : UnityEngine.Object
    {
        if (resourceCache.ContainsKey(path))
        {
            // On a cache hit the callback runs synchronously, before LoadAsync returns.
            completeCallback((T)resourceCache[path]);
            return;
        }

        // The request is registered before the bundle load starts, so the completion handler can
        // find it. Each uncached call still triggers its own LoadAssetBundleForResource request.
        loadRequests.Add(new KeyValuePair<string, object>(path, completeCallback));

        string filename = Path.GetFileNameWithoutExtension(path);

        LazyPersistentSingleton<AssetBundlesManager>.Instance.LoadAssetBundleForResource(filename, wrapper =>
        {
            // LoadAsset is called without a type argument here, so the result is cast to T
            // afterwards.
            T resource = (T)wrapper.DownloadedAssetBundle.LoadAsset(filename);
            resourceCache[path] = resource;
            // All callbacks waiting on this path run while the bundle is still loaded, before
            // UnloadAssetBundle is called.
            CheckLoadRequests<T>(path);

            LazyPersistentSingleton<AssetBundlesManager>.Instance.UnloadAssetBundle(wrapper, false);
            AssertUtils.ResourceLoaded(resource, path, true);
        });
    }

    /// <summary>Check any outstanding load requests for a particular path.</summary>
    /// <typeparam name="T">The type of the UnityEngine.Object being loaded.</typeparam>
    /// <param name="path">Path to check.</param>
    private static void CheckLoadRequests<T>(string path) where T : UnityEngine.Object 
    {
        foreach (KeyValuePair<string, object> request in loadRequests.ToArray())
        {
            // Callbacks run in registration order.
            if (request.Key == path)
                (request.Value as Action<T>)(resourceCache[path] as T);
        }

        // Removes only after every callback has run; the foreach walks a copy, so callbacks may
        // queue new requests.
        loadRequests.RemoveAll(r => r.Key == path);
    }
}
