/*
 * Spawns a batch of pooled chest effects that fly between two points. The requested count is
 * compressed into a smaller number of effects, and each effect is shrunk more as the batch grows.
 * A start sound plays as each effect begins. When an effect completes, it is returned to the pool
 * and a stop sound plays. Counts of zero or less do nothing.
 */
using System;
using UnityEngine;

/// <summary>
/// Chest collection FX system.
/// </summary>
public sealed class ChestCollectFXSystem : CollectFXSystem<ChestCollectFXSystem, ChestCollectFX>
{
    private const int LIMIT_FX_VALUE = 5;
    private const int MAX_FX_VALUE = 15;
    private const float SCALE_FACTOR = 10.0f;

    public void Play(Vector3 from, Vector3 to, int count, string pictureName)
    {
        if (count > 0)
        {
            // For example, a count of 100 becomes 9 effects, each at scale 0.82 (see LimitValue
            // and GetScaleFactor).
            count = LimitValue(count);
            float scaleFactor = GetScaleFactor(count);
            var fxObjects = GetFXObjects(count);
            foreach (var fx in fxObjects)
            {
                fx.transform.localScale = Vector3.one - (Vector3.one * scaleFactor);
                fx.transform.localPosition = Vector3.zero;

                // Started fires synchronously at the end of fx.Play, so the handler must be
                // attached before the call.
                fx.Started += FX_Started;
                fx.Completed += FX_Completed;
                fx.Play(from, to, pictureName, FXSettings);
            }
        }
    }

    private int LimitValue(int count)
    {
        // Up to 5 items map one to one, plus the whole part of the natural log. Examples: 1 → 1 +
        // 0 = 1; 3 → 3 + 1 = 4; 100 → 5 + 4 = 9. The cap of 15 applies only once ln(count) reaches
        // 10, that is, from about 22027 items.
        int limitedResourceCount = Mathf.Min(count, LIMIT_FX_VALUE) + (int)Mathf.Log(count);

        if (limitedResourceCount > MAX_FX_VALUE)
        {
            limitedResourceCount = MAX_FX_VALUE;
        }

        return limitedResourceCount;
    }

    private float GetScaleFactor(int count)
    {
        // Example: 9 effects → 9 / 5 / 10 = 0.18, so Play sets the scale to 1 − 0.18 = 0.82. At
        // the cap of 15 the scale is 0.7.
        return (count / (float)LIMIT_FX_VALUE) / SCALE_FACTOR;
    }

    private void FX_Started(object sender, EventArgs e)
    {
        var fx = sender as ChestCollectFX;
        if (fx != null)
        {
            // Handlers are removed as they fire, so a pooled object reused later does not trigger
            // the sound twice.
            fx.Started -= FX_Started;
            PersistentGenericSingleton<AudioController>.Instance.PlayUISfx(AudioKeys.UISfx.CollectChestStart);
        }
    }

    private void FX_Completed(object sender, EventArgs e)
    {
        var fx = sender as ChestCollectFX;
        if (fx != null)
        {
            fx.Completed -= FX_Completed;
            // Returning the effect to the pool must follow the unsubscribe, so the next Play on
            // this object starts with no leftover handlers.
            ReturnFXToPool(fx);
            PersistentGenericSingleton<AudioController>.Instance.PlayUISfx(AudioKeys.UISfx.CollectChestStop);
        }
        else
        {
            Logger.LogError("Cant convert FX to ResourceCollectFX", LogTags.UI);
        }
    }
}
