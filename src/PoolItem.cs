using System;
using UnityEngine;

/// <summary>
/// Entry of a cache pool set in the inspector: the name the copies are asked for by, the prefab
/// they are made from, and how many are made beforehand.
/// </summary>
[Serializable]
public class PoolItem
{
    [SerializeField]
    [Tooltip("Name the copies are asked for by.")]
    private string name;

    [SerializeField]
    [Tooltip("Prefab the copies are made from.")]
    private CacheObject prefab;

    [SerializeField]
    [Tooltip("Number of copies made when the pool is created.")]
    private int preloadCount = 1;

    /// <summary>
    /// Initializes a new entry.
    /// </summary>
    public PoolItem()
    {
    }

    /// <summary>
    /// Initializes a new entry with its values.
    /// </summary>
    /// <param name="name">The name the copies are asked for by.</param>
    /// <param name="prefab">The prefab the copies are made from.</param>
    /// <param name="preloadCount">The number of copies made beforehand.</param>
    public PoolItem(string name, CacheObject prefab, int preloadCount)
    {
        this.name = name;
        this.prefab = prefab;
        this.preloadCount = preloadCount;
    }

    /// <summary>
    /// Gets the name the copies are asked for by; the prefab's name when none is set.
    /// </summary>
    public string Name
    {
        get { return string.IsNullOrEmpty(this.name) && this.prefab != null ? this.prefab.name : this.name; }
    }

    /// <summary>
    /// Gets the prefab the copies are made from.
    /// </summary>
    public CacheObject Prefab
    {
        get { return this.prefab; }
    }

    /// <summary>
    /// Gets the number of copies made when the pool is created.
    /// </summary>
    public int PreloadCount
    {
        get { return this.preloadCount; }
    }
}
