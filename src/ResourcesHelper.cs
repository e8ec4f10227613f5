/*
 * Loads prefabs, textures and materials from Unity's Resources folders, either synchronously or
 * through a coroutine started on the RunBehaviour singleton. Both routes drop the file extension
 * before calling Resources and pass the result to AssertUtils.ResourceLoaded together with the
 * instance's throw flag. Caching is chosen per instance, but the dictionary is static: every
 * caching instance shares and clears the same entries, keyed by the path with its extension.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using Dranera.PocketTroopers;
using UnityEngine;

public sealed class ResourcesHelper : IResourceHelper
{
    private readonly bool useCache;
    private readonly bool throwExceptionIfNotFound;

    /// <summary>
    /// The default instance does not cache, and it passes true to the not-found check.
    /// </summary>
    public ResourcesHelper()
    {
        useCache = false;
        throwExceptionIfNotFound = true;
    }

    public ResourcesHelper(bool useCache, bool throwExceptionIfNotFound)
    {
        this.useCache = useCache;
        this.throwExceptionIfNotFound = throwExceptionIfNotFound;
    }

    private static readonly Dictionary<string, UnityEngine.Object> resourceCache = new Dictionary<string, UnityEngine.Object>();

    public GameObject LoadPrefab(string path)
    {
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
        Logger.Log("Clearing resources cache.", LogCategory.UNGROUPED, LogPriority.MEDIUM);
        resourceCache.Clear();
    }

    private T Load<T>(string path) where T : UnityEngine.Object
    {
        // A non-caching instance never reads entries cached by other instances.
        if (useCache && resourceCache.ContainsKey(path))
        {
            return (T)resourceCache[path];
        }

        // "UI/Icons/star.png" becomes "UI/Icons/star". A path with no directory, such as
        // "star.png", becomes "/star".
        string modifiedPath = Path.GetDirectoryName(path) + "/" + Path.GetFileNameWithoutExtension(path);
        T resource = Resources.Load<T>(modifiedPath);
        AssertUtils.ResourceLoaded(resource, path, throwExceptionIfNotFound);
        // Missing results are never cached, so a failed path is tried again on every call.
        if (useCache && resource != null)
        {
            resourceCache[path] = resource;
        }

        return resource;
    }

    private void LoadAsync<T>(string path, Action<T> completeCallback) where T : UnityEngine.Object
    {
        if (useCache && resourceCache.ContainsKey(path))
        {
            completeCallback((T)resourceCache[path]);
            return;
        }

        // This class is not a MonoBehaviour, so the coroutine runs on the RunBehaviour singleton.
        PersistentGenericSingleton<RunBehaviour>.Instance.StartCoroutine(LoadResourceCoroutine(path, completeCallback));
    }

    private IEnumerator LoadResourceCoroutine<T>(string path, Action<T> completeCallback)
        where T : UnityEngine.Object
    {
        string pathWithoutFileExt = Path.GetDirectoryName(path) + "/" + Path.GetFileNameWithoutExtension(path);
        ResourceRequest request = Resources.LoadAsync<T>(pathWithoutFileExt);
        yield return request;
        // If ResourceLoaded throws here, the coroutine ends and completeCallback is never called.
        AssertUtils.ResourceLoaded(request.asset, path, throwExceptionIfNotFound);
        if (useCache && request.asset != null)
        {
            resourceCache[path] = request.asset;
        }

        // When the throw flag is off, a missing asset reaches the callback as null.
        completeCallback((T)request.asset);
    }
}
