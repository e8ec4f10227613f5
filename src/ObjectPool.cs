using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Pool of copies of one prefab: copies that are given back wait, inactive, under the pool's root
/// until they are asked for again, so views that come and go are not made anew each time.
/// </summary>
/// <typeparam name="T">The component of the prefab.</typeparam>
public class ObjectPool<T> where T : Component
{
    private readonly T prefab;
    private readonly Transform poolRoot;
    private readonly Stack<T> freeObjects = new Stack<T>();

    /// <summary>
    /// Initializes a new pool of copies of the prefab.
    /// </summary>
    /// <param name="prefab">The prefab to copy.</param>
    /// <param name="poolRoot">The parent of the copies that wait in the pool.</param>
    public ObjectPool(T prefab, Transform poolRoot)
    {
        AssertUtils.NotNull(prefab, "prefab");
        this.prefab = prefab;
        this.poolRoot = poolRoot;
    }

    /// <summary>
    /// Gets the number of copies that wait in the pool.
    /// </summary>
    public int FreeCount
    {
        get { return this.freeObjects.Count; }
    }

    /// <summary>
    /// Takes a waiting copy, or makes a new one, puts it under the parent and activates it.
    /// </summary>
    /// <param name="parent">The parent of the copy.</param>
    public T GetObject(Transform parent)
    {
        T item = null;
        while (item == null && this.freeObjects.Count > 0)
        {
            // Copies destroyed while they waited are skipped.
            item = this.freeObjects.Pop();
        }

        if (item == null)
        {
            item = (T)Object.Instantiate(this.prefab);
        }

        item.transform.SetParent(parent);
        item.gameObject.SetActive(true);
        return item;
    }

    /// <summary>
    /// Gives the copy back: it is deactivated and waits under the pool's root.
    /// </summary>
    /// <param name="item">A copy taken from this pool.</param>
    public void PlaceToPool(T item)
    {
        if (item == null)
        {
            return;
        }

        item.gameObject.SetActive(false);
        item.transform.SetParent(this.poolRoot);
        this.freeObjects.Push(item);
    }
}
