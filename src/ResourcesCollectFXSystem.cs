/*
 * Plays a batch of resource effects that fly from a point to the HUD pivot for that resource type.
 * The public Play ignores amounts of zero or less and resolves the pivot. The private Play
 * compresses the amount into a count of effects, shrinks them, and plays one sound per effect.
 * Each effect returns to the pool on completion. Only Cash, Gold and SkillPoints have pivots; any
 * other type throws ArgumentException.
 */
using System;
using UnityEngine;

/// <summary>
/// Resource collection FX system.
/// </summary>
public sealed class ResourcesCollectFXSystem : CollectFXSystem<ResourcesCollectFXSystem, ResourceCollectFX>
{
    private const int LIMIT_FX_VALUE = 5;
    private const int MAX_FX_VALUE = 15;
    private const float SCALE_FACTOR = 10.0f;

    [Tooltip("Transform of the target pivot of cash collect FX.")]
    [SerializeField]
    private Transform cashTargetFxPivot;

    [Tooltip("Transform of the target pivot of gold collect FX.")]
    [SerializeField]
    private Transform goldTargetFxPivot;

    [Tooltip("Transform of the target pivot of skill points collect FX.")]
    [SerializeField]
    private Transform skillPointsTargetFxPivot;

    public void Play(Vector3 from, PlayerResourceType resourceType, int resourceAmount, float normalizedDuration)
    {
        if (resourceAmount > 0)
        {
            // The pivot's world position is read at call time, so the effects fly to where the HUD
            // element is at that moment.
            Vector3 targetPivot = GetTargetPivot(resourceType);
            Play(from, targetPivot, resourceType, resourceAmount, normalizedDuration);
        }
    }

    private void Play(Vector3 from, Vector3 to, PlayerResourceType resourceType, int resourceAmount, float normalizedDuration)
    {
        // Same compression as the chest system. For example, an amount of 1000 gives 5 + 6 = 11
        // effects, since ln 1000 ≈ 6.9.
        resourceAmount = LimitValue(resourceAmount);
        // Example: 11 effects → 11 / 5 / 10 = 0.22, so each effect is scaled to 0.78.
        float scaleFactor = GetScaleFactor(resourceAmount);
        var fxObjects = GetFXObjects(resourceAmount);
        for (int i = 0; i < fxObjects.Count; i++)
        {
            ResourceCollectFX fx = fxObjects[i];
            fx.transform.localScale = Vector3.one - (Vector3.one * scaleFactor);
            fx.transform.localPosition = Vector3.zero;

            fx.Completed += FX_Completed;
            fx.Play(from, to, resourceType, FXSettings, normalizedDuration);
            // One sound is played per spawned effect, so 11 effects start 11 sounds in the same
            // frame. The key comes from fx.ResourceType, which is set inside fx.Play.
            PersistentGenericSingleton<AudioController>.Instance.PlayUISfx(AudioKeys.GetCollectResourceSFXKey(fx.ResourceType));
        }
    }

    private int LimitValue(int count)
    {
        int limitedResourceCount = Mathf.Min(count, LIMIT_FX_VALUE) + (int)Mathf.Log(count);

        if (limitedResourceCount > MAX_FX_VALUE)
        {
            limitedResourceCount = MAX_FX_VALUE;
        }

        return limitedResourceCount;
    }

    private float GetScaleFactor(int count)
    {
        return (count / (float)LIMIT_FX_VALUE) / SCALE_FACTOR;
    }

    private void FX_Completed(object sender, EventArgs e)
    {
        var fx = sender as ResourceCollectFX;
        if (fx != null)
        {
            // The handler is removed before pooling so a reused effect isn't returned twice on its
            // next completion.
            fx.Completed -= FX_Completed;
            ReturnFXToPool(fx);
        }
        else
        {
            Logger.LogError("Cant convert FX to ResourceCollectFX", LogTags.UI);
        }
    }

    private Vector3 GetTargetPivot(PlayerResourceType resourceType)
    {
        switch (resourceType)
        {
            case PlayerResourceType.Cash:
                return cashTargetFxPivot.position;
            case PlayerResourceType.Gold:
                return goldTargetFxPivot.position;
            case PlayerResourceType.SkillPoints:
                return skillPointsTargetFxPivot.position;
            default:
                throw new ArgumentException(string.Format("There is no resource of type {0}", resourceType));
        }
    }
}
