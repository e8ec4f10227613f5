using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The effects that stick to one soldier (a veteran's glow, a burning), taken from the soldiers'
/// effects pool once each and kept until they are discarded.
/// </summary>
public sealed class VisualEffectObjectCache : MonoBehaviour
{
    private readonly Dictionary<EffectType, ParticlesVfx> effects = new Dictionary<EffectType, ParticlesVfx>();

    /// <summary>
    /// Gets the soldier's effect of the type, taking it from the pool the first time.
    /// </summary>
    /// <param name="effectType">The type of the effect.</param>
    public ParticlesVfx GetVisualEffect(EffectType effectType)
    {
        ParticlesVfx effect;
        if (this.effects.TryGetValue(effectType, out effect) && effect != null)
        {
            return effect;
        }

        effect = Singleton<SoldierVfxManager>.Instance.GetFx(effectType) as ParticlesVfx;
        if (effect == null)
        {
            Logger.LogWarning(string.Format("No particles effect of the type {0} for {1}.", effectType, this.name), "UI");
            return null;
        }

        this.effects[effectType] = effect;
        return effect;
    }

    /// <summary>
    /// Stops every effect of the soldier and gives it back to the pool.
    /// </summary>
    public void DiscardAll()
    {
        SoldierVfxManager manager = Singleton<SoldierVfxManager>.Instance;
        foreach (ParticlesVfx effect in this.effects.Values)
        {
            if (effect == null)
            {
                continue;
            }

            effect.Finish();
            if (manager != null)
            {
                manager.PutFx(effect);
            }
        }

        this.effects.Clear();
    }

    private void OnDestroy()
    {
        this.DiscardAll();
    }
}
