using System;

/// <summary>Visual effect with defined process of start and finish.</summary>
public abstract class ManagedVfx : VisualFx
{
    /// <summary>Raised, when VFX effect has been started.</summary>
    public event Action<ManagedVfx> FxStarted;

    /// <summary>Raised, when VFX efect has been finished.</summary>
    public event Action<ManagedVfx> FxFinished;

    /// <summary>
    /// Must stop the effect and raise FxFinished through OnFxFinished.
    /// </summary>
    public abstract void Finish();

    /// <summary>Notify, that VFX has been started.</summary>
    protected void OnFxStarted()
    {
        // The delegate is copied first, so a subscriber removed during the check cannot cause a
        // null call.
        Action<ManagedVfx> fxDurationFinished = FxStarted;
        if (fxDurationFinished != null)
        {
            fxDurationFinished(this);
        }
    }

    /// <summary>Notify, that VFX has been finished</summary>
    protected void OnFxFinished()
    {
        Action<ManagedVfx> fxFinished = FxFinished;
        if (fxFinished != null)
        {
            fxFinished(this);
        }
    }
}
