using UnityEngine;

/// <summary>
/// Pool of the rows of the arsenal grid, set up in the inspector.
/// </summary>
public sealed class ArsenalRowPool : MonoBehaviour
{
    [SerializeField]
    [Tooltip("Prefab of a row.")]
    private ArsenalRowView rowPrefab;

    [SerializeField]
    [Tooltip("Parent of the rows that wait in the pool; this object when empty.")]
    private Transform poolRoot;

    private ObjectPool<ArsenalRowView> pool;

    private ObjectPool<ArsenalRowView> Pool
    {
        get
        {
            if (this.pool == null)
            {
                this.pool = new ObjectPool<ArsenalRowView>(this.rowPrefab, this.poolRoot != null ? this.poolRoot : this.transform);
            }

            return this.pool;
        }
    }

    /// <summary>
    /// Takes a row from the pool and puts it under the parent.
    /// </summary>
    /// <param name="parent">The parent of the row.</param>
    public ArsenalRowView GetObject(Transform parent)
    {
        return this.Pool.GetObject(parent);
    }

    /// <summary>
    /// Gives the row back to the pool.
    /// </summary>
    /// <param name="row">A row taken from this pool.</param>
    public void PlaceToPool(ArsenalRowView row)
    {
        this.Pool.PlaceToPool(row);
    }
}
