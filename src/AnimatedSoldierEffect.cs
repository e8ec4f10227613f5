/// <summary>
/// An effect shown on a soldier, such as a shock, that stays on it until the soldier's effects
/// are discarded (at death, at victory, or when the soldier is updated for a new wave).
/// </summary>
public abstract class AnimatedSoldierEffect
{
    protected AnimatedSoldierEffect(AnimatedSoldier soldier)
    {
        Soldier = soldier;
    }

    /// <summary>
    /// Gets a value indicating whether the effect is on the soldier.
    /// </summary>
    public bool IsApplied { get; private set; }

    protected AnimatedSoldier Soldier { get; private set; }

    /// <summary>
    /// Puts the effect on the soldier. An effect already applied is left as it is.
    /// </summary>
    public void Apply()
    {
        if (IsApplied)
        {
            return;
        }

        IsApplied = true;
        Soldier.AddEffect(this);
        OnApplied();
    }

    /// <summary>
    /// Takes the effect off the soldier.
    /// </summary>
    public void Discard()
    {
        if (!IsApplied)
        {
            return;
        }

        IsApplied = false;
        OnDiscarded();
    }

    protected abstract void OnApplied();

    protected abstract void OnDiscarded();
}
