/*
 * Binds to the ManagedVfx on the same object in Awake, plays it on request, and re-raises its
 * finish as FxFinished carrying this wrapper instead of the ManagedVfx.
 */
using System;
using UnityEngine;

public sealed class CachedVisualEffect : CacheObject
{
    public event Action<CachedVisualEffect> FxFinished;

    public ManagedVfx Vfx { get; private set; }

    private void Awake()
    {
        Vfx = GetComponent<ManagedVfx>();
        Vfx.FxFinished += Vfx_FXFinished;
    }

    public void PlayFx()
    {
        Vfx.Play();
    }

    private void Vfx_FXFinished(ManagedVfx vfx)
    {
        OnFxFinished();
    }

    private void OnFxFinished()
    {
        if (FxFinished != null)
            FxFinished(this);
    }
}
