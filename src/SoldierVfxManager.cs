/*
 * Hands out pooled visual effects by effect type. The pool is built in Start from the serialized
 * prefabs under poolRoot, and every object taken from it is first placed under
 * activeObjectsDefaultRoot. ShowFx positions and plays an effect. When the effect finishes, it
 * returns it to the pool and runs the caller's callback. GetFx only hands over the ManagedVfx,
 * which the caller gives back through PutFx.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public sealed class SoldierVfxManager : Singleton<SoldierVfxManager>
{
     [Tooltip("Parent for all effects, which are currently in pool.")]
    [SerializeField]
    private Transform poolRoot;

    [Tooltip("Default parent for all effects, which are not currently in pool.")]
    [SerializeField]
    private Transform activeObjectsDefaultRoot;

    [Tooltip("Array of all VFXs' prefabs which are to be put in the pull at start.")]
    [SerializeField]
    private PoolItem[] objectsPrefabs;

    private CacheObjectsPool cache;

    /// <summary>
    /// One callback per effect instance; showing the same instance again replaces its entry, and a
    /// null callback is stored as well.
    /// </summary>
    private readonly Dictionary<CachedVisualEffect, Action> finishCallbacks = new Dictionary<CachedVisualEffect, Action>();

    void Start()
    {
        cache = new CacheObjectsPool(poolRoot, objectsPrefabs);
    }

    public void ShowFx(EffectType effectType, PivotInfo globalPivot, Action onFinish = null)
    {
        CachedVisualEffect cachedFx = GetCachedFx(effectType);
        ShowFx(cachedFx, globalPivot, onFinish);
    }

    /// <summary>
    /// The effect is put under parent at localPivot, which is passed on as the global pivot it
    /// gives there.
    /// </summary>
    public void ShowFx(EffectType effectType, Transform parent, PivotInfo localPivot, Action onFinish = null)
    {
        CachedVisualEffect cachedFx = GetCachedFx(effectType);
        // Reparented after GetCachedFx, which has just placed the object under the default root.
        cachedFx.transform.SetParent(parent);
        cachedFx.transform.SetPivot(localPivot, false);

        ShowFx(cachedFx, new PivotInfo(cachedFx.transform, false), onFinish);
    }

    public ManagedVfx GetFx(EffectType effectType)
    {
        CachedVisualEffect cachedFx = GetCachedFx(effectType);
        return cachedFx.Vfx;
    }

    public ManagedVfx GetFx(EffectType effectType, PivotInfo globalPivot)
    {
        CachedVisualEffect cachedFx = GetCachedFx(effectType);
        cachedFx.transform.SetPivot(globalPivot, true);

        return cachedFx.Vfx;
    }

    public void PutFx(ManagedVfx vfx)
    {
        var item = vfx as MonoBehaviour;
        var cachedFx = item.GetComponent<CachedVisualEffect>();

        // Objects without a CachedVisualEffect component are destroyed rather than pooled.
        if (cachedFx) 
        {
            cache.PutObject(cachedFx);
        } 
        else 
        {
            Destroy(item.gameObject);
        }
    }

    private void ShowFx(CachedVisualEffect cachedFx, PivotInfo globalPivot, Action onFinish = null)
    {
        cachedFx.transform.SetPivot(globalPivot, true);
        
        finishCallbacks[cachedFx] = onFinish;
        // The handler is removed again when the effect finishes, so reusing a pooled instance does
        // not stack subscriptions.
        cachedFx.FxFinished += CachedVfx_FxFinished;
        cachedFx.PlayFx();
    }

	private string GetVfxResourceName(EffectType effectType)
	{
		switch (effectType)
		{
			case EffectType.KeenEye:
				return "KeenEyeLaser";
			case EffectType.Ricochet:
				return "RicochetProjectileFlight";
			default:
				// All other types are looked up by their enum name.
				return effectType.ToString();
		}
	}

    private CachedVisualEffect GetCachedFx(EffectType effectType)
    {
		string vfxResourceName = GetVfxResourceName(effectType);
        CachedVisualEffect cachedFx = (CachedVisualEffect)cache.GetObject(vfxResourceName);

        cachedFx.transform.SetParent(activeObjectsDefaultRoot);

        return cachedFx;
    }

    private void CachedVfx_FxFinished(CachedVisualEffect cachedVfx)
    {
        cachedVfx.FxFinished -= CachedVfx_FxFinished;
        Action onFinish;
        // With no entry, onFinish stays null and no callback runs.
        if (finishCallbacks.TryGetValue(cachedVfx, out onFinish))
        {
            finishCallbacks.Remove(cachedVfx);
        }
        // The effect is back in the pool before onFinish runs, so the callback runs with the
        // object already returned.
        cache.PutObject(cachedVfx);
        if (onFinish != null)
        {
            onFinish();
        }
    }
}
