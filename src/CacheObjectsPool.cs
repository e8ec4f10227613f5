using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Pool of copies of several prefabs, each asked for by its entry's name; copies that are put back
/// wait, inactive, under the pool's root.
/// </summary>
public class CacheObjectsPool
{
    private readonly Transform poolRoot;
    private readonly Dictionary<string, PoolItem> items = new Dictionary<string, PoolItem>();
    private readonly Dictionary<string, Stack<CacheObject>> freeObjects = new Dictionary<string, Stack<CacheObject>>();

    /// <summary>
    /// Initializes the pool and makes the copies of every entry beforehand.
    /// </summary>
    /// <param name="poolRoot">The parent of the copies that wait in the pool.</param>
    /// <param name="poolItems">The entries.</param>
    public CacheObjectsPool(Transform poolRoot, IEnumerable<PoolItem> poolItems)
    {
        this.poolRoot = poolRoot;

        if (poolItems == null)
        {
            return;
        }

        foreach (PoolItem item in poolItems)
        {
            if (item == null || item.Prefab == null || string.IsNullOrEmpty(item.Name))
            {
                Logger.LogWarning("CacheObjectsPool: an entry without a name or a prefab is skipped.");
                continue;
            }

            this.items[item.Name] = item;
            this.freeObjects[item.Name] = new Stack<CacheObject>();

            for (int i = 0; i < item.PreloadCount; i++)
            {
                this.PutObject(this.Create(item));
            }
        }
    }

    /// <summary>
    /// Takes a waiting copy of the entry, or makes a new one, and activates it.
    /// </summary>
    /// <param name="poolItemName">The name of the entry.</param>
    public CacheObject GetObject(string poolItemName)
    {
        PoolItem item;
        if (poolItemName == null || !this.items.TryGetValue(poolItemName, out item))
        {
            throw new ArgumentException(string.Format("The pool has no entry named {0}.", poolItemName), "poolItemName");
        }

        Stack<CacheObject> free = this.freeObjects[poolItemName];
        CacheObject cacheObject = null;
        while (cacheObject == null && free.Count > 0)
        {
            // Copies destroyed while they waited are skipped.
            cacheObject = free.Pop();
        }

        if (cacheObject == null)
        {
            cacheObject = this.Create(item);
        }

        cacheObject.SetInPool(false);
        cacheObject.gameObject.SetActive(true);
        return cacheObject;
    }

    /// <summary>
    /// Puts the copy back: it is deactivated and waits under the pool's root. A copy that is in
    /// the pool already is left as it is.
    /// </summary>
    /// <param name="cacheObject">A copy made by this pool.</param>
    public void PutObject(CacheObject cacheObject)
    {
        if (cacheObject == null || cacheObject.IsInPool)
        {
            return;
        }

        Stack<CacheObject> free;
        if (cacheObject.PoolItemName == null || !this.freeObjects.TryGetValue(cacheObject.PoolItemName, out free))
        {
            throw new ArgumentException(string.Format("The object {0} was not made by this pool.", cacheObject.name), "cacheObject");
        }

        cacheObject.gameObject.SetActive(false);
        cacheObject.transform.SetParent(this.poolRoot);
        cacheObject.SetInPool(true);
        free.Push(cacheObject);
    }

    private CacheObject Create(PoolItem item)
    {
        CacheObject cacheObject = (CacheObject)UnityEngine.Object.Instantiate(item.Prefab);
        cacheObject.name = item.Name;
        cacheObject.SetPoolItemName(item.Name);
        cacheObject.transform.SetParent(this.poolRoot);
        return cacheObject;
    }
}
