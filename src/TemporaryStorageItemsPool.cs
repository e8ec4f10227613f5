using UnityEngine;

/// <summary>
/// Pool of the rows of the temporary storage of skills, set up in the inspector.
/// </summary>
public sealed class TemporaryStorageItemsPool : MonoBehaviour
{
    [SerializeField]
    [Tooltip("Prefab of a row.")]
    private TemporaryStorageItemView itemPrefab;

    [SerializeField]
    [Tooltip("Parent of the rows that wait in the pool; this object when empty.")]
    private Transform poolRoot;

    private ObjectPool<TemporaryStorageItemView> pool;

    private ObjectPool<TemporaryStorageItemView> Pool
    {
        get
        {
            if (this.pool == null)
            {
                this.pool = new ObjectPool<TemporaryStorageItemView>(this.itemPrefab, this.poolRoot != null ? this.poolRoot : this.transform);
            }

            return this.pool;
        }
    }

    /// <summary>
    /// Takes a row from the pool and puts it under the parent.
    /// </summary>
    /// <param name="parent">The parent of the row.</param>
    public TemporaryStorageItemView GetObject(Transform parent)
    {
        return this.Pool.GetObject(parent);
    }

    /// <summary>
    /// Gives the row back to the pool.
    /// </summary>
    /// <param name="item">A row taken from this pool.</param>
    public void PlaceToPool(TemporaryStorageItemView item)
    {
        this.Pool.PlaceToPool(item);
    }
}
