/*
 * Generic base for singleton systems that pool effects of type T. Awake builds the pool from the
 * prefab under fxPoolRoot. Subclasses take effects with GetFXObjects or GetFXObject, play them,
 * and hand them back with ReturnFXToPool when they complete.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Base system for pooling and playing collect FX.
/// </summary>
public class CollectFXSystem<TSystem, T> : Singleton<TSystem>
    where TSystem : Singleton<TSystem>
    where T : CollectFX
{
    [SerializeField]
    private CollectFXSettings fxSettings;
    [SerializeField]
    private T collectFXPrefab;
    [SerializeField]
    private Transform fxPoolRoot;

    private ObjectPool<T> collectFXPool;

    protected CollectFXSettings FXSettings
    {
        get
        {
            return fxSettings;
        }
    }

    protected override void Awake()
    {
        base.Awake();
        // The pool exists only after this Awake runs; getting objects earlier would use a null
        // pool.
        collectFXPool = new ObjectPool<T>(collectFXPrefab, fxPoolRoot);
    }

    protected IList<T> GetFXObjects(int count)
    {
        // A count of 0 gives an empty array. A negative count throws when the array is created, so
        // callers check for a positive count first.
        T[] result = new T[count];
        for (int i = 0; i < count; i++)
        {
            // Each object is taken from the pool with this system's transform passed along.
            result[i] = collectFXPool.GetObject(this.transform);
        }

        return result;
    }

    protected T GetFXObject()
    {
        return collectFXPool.GetObject(transform);
    }

    protected void ReturnFXToPool(T fx)
    {
        collectFXPool.PlaceToPool(fx);
    }
}
