/*
 * Plays a VIP collect effect from a given point to a fixed pivot, with a gates-open sound, and
 * returns each effect to the pool when its Completed event fires.
 */
using System;
using System.Linq;
using UnityEngine;

public class VipCollectFXSystem : CollectFXSystem<VipCollectFXSystem, VipCollectFX>
{
    [SerializeField]
    private Transform targetPivot;

    public void Play(Vector3 startPosition, float normalizedDuration)
    {
        var target = targetPivot.position;
        Play(startPosition, target, normalizedDuration);
        PersistentGenericSingleton<AudioController>.Instance.PlayUISfx(AudioKeys.UISfx.GatesOpen);
    }

    private void Play(Vector3 from, Vector3 to, float normalizedDuration)
    {
        // One object is requested; the loop still handles whatever collection GetFXObjects
        // returns.
        var fxObjects = GetFXObjects(1);
        
        foreach (var fxObject in fxObjects)
        {
            // Twice unit scale, unlike the skill effect, which is reset to unit scale.
            fxObject.transform.localScale = Vector3.one * 2f;
            fxObject.transform.localPosition = Vector3.zero;
            // Removed in FX_Completed, so a pooled object does not gather handlers across plays.
            fxObject.Completed += FX_Completed;
            fxObject.PlayVipFX(from, to, FXSettings, normalizedDuration);
        }
    }

    private void FX_Completed(object sender, EventArgs e)
    {
        var fx = sender as VipCollectFX;

        if (fx != null)
        {
            fx.Completed -= FX_Completed;
            ReturnFXToPool(fx);
        }
        else
        {
            // The sender stays subscribed and is not returned to the pool.
            Logger.LogError("Cant convert FX to VipCollectFX", "UI");
        }
    }
}
