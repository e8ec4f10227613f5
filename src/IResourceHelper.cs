/*
 * Loads prefabs, textures and materials by path, either directly or asynchronously through a
 * completion callback, and clears the resource cache.
 */
using UnityEngine;
using System;

public interface IResourceHelper
{
    GameObject LoadPrefab(string path);
    void LoadPrefabAsync(string path, Action<GameObject> completeCallback);

    Texture LoadTexture(string path);
    void LoadTextureAsync(string path, Action<Texture> completeCallback);

    Material LoadMaterial(string path);
    void LoadMaterialAsync(string path, Action<Material> completeCallback);

    void ClearResourcesCache();
}
