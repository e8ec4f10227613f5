using UnityEngine;

/// <summary>
/// Object that a cache pool hands out and takes back; it knows the name of the pool entry it was
/// made for.
/// </summary>
public abstract class CacheObject : MonoBehaviour
{
    /// <summary>
    /// Gets the name of the pool entry the object was made for.
    /// </summary>
    public string PoolItemName { get; private set; }

    /// <summary>
    /// Gets a value indicating whether the object waits in its pool.
    /// </summary>
    public bool IsInPool { get; private set; }

    /// <summary>
    /// Called by the pool when the object is made.
    /// </summary>
    internal void SetPoolItemName(string poolItemName)
    {
        this.PoolItemName = poolItemName;
    }

    /// <summary>
    /// Called by the pool when the object is taken out of it or put back.
    /// </summary>
    internal void SetInPool(bool isInPool)
    {
        this.IsInPool = isInPool;
    }
}
