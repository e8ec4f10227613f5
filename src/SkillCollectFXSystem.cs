/*
 * Plays a pooled skill-collect effect from a given point to one of two pivots, chosen by the
 * player's arsenal state, and plays a UI sound. Each effect subscribes to its own Completed event
 * and is unsubscribed and returned to the pool when that event fires.
 */
using System;
using System.Linq;
using Dranera.PocketTroopers;
using Dranera.PocketTroopers.Social;
using GameView.Tutorial;
using Dranera.PocketTroopers.UI.Tutorial;
using UnityEngine;

public sealed class SkillCollectFXSystem : CollectFXSystem<SkillCollectFXSystem, SkillCollectFX>
{
    [SerializeField, Tooltip("End pivot of the FX if player has no free slots in arsenal.")]
    private Transform fullArsenalPivot;

    [SerializeField, Tooltip("End pivot of the FX if player has at least one free slot in arsenal.")]
    private Transform notFullArsenalPivot;

    public void Play(Vector3 from, Skill skill, float normalizedDuration)
    {
        var to = GetSkillsStorageButtonPosition();
        Play(from, to, skill, normalizedDuration);
        PersistentGenericSingleton<AudioController>.Instance.PlayUISfx(AudioKeys.UISfx.CollectSkill);
    }

    private void Play(Vector3 from, Vector3 to, Skill skill, float normalizedDuration)
    {
        var fxObject = GetFXObject();

        // Resets scale and local position so every play starts from the same local transform,
        // whatever the object held before.
        fxObject.transform.localScale = Vector3.one;
        fxObject.transform.localPosition = Vector3.zero;
        // Subscribed before Play and removed in FX_Completed, so a reused object never carries two
        // handlers.
        fxObject.Completed += FX_Completed;
        fxObject.Play(from, to, skill, FXSettings, normalizedDuration);
    }

    private Vector3 GetSkillsStorageButtonPosition()
    {
        var player = GameContext.Game.Player;

        // A locked arsenal counts as full, so the effect flies to fullArsenalPivot.
        if (player.Army.Arsenal.IsLocked || !player.Army.Arsenal.HasEmptySlots)
        {
            return fullArsenalPivot.position;
        }

        return notFullArsenalPivot.position;
    }

    private void FX_Completed(object sender, EventArgs e)
    {
        var fx = sender as SkillCollectFX;
        
        if (fx != null)
        {
            fx.Completed -= FX_Completed;
            ReturnFXToPool(fx);
        }
        else
        {
            // The sender stays subscribed and is not returned to the pool.
            Logger.LogError("Cannot convert FX to SkillCollectFX", "UI");
        }
    }
}
