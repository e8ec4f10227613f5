/*
 * Shows floating damage and miss hints over a transform through the HintController singleton, all
 * for the same default time. Damage is written with a minus sign before the amount, so an amount
 * of 25 becomes "-25". Fatal or critical hits are red and pass the critical scale as
 * scaleDuration; other hits are white.
 */
using Dranera.PocketTroopers.Common.Simulation;
using UnityEngine;

public class BattleHintHelper
{
    private const float DEFAULT_SHOWING_TIME = 0.825f;
    private const float CRITICAL_HINT_SCALE = 3f;

    public static float DefaultShowingTime
    {
        get
        {
            return DEFAULT_SHOWING_TIME;
        }
    }

    public static void ShowDamageHint(Transform transform, DamageLogItem damageLogItem)
    {
        var damageValue = string.Format("-{0}", damageLogItem.Amount);
        if (damageLogItem.IsFatal || damageLogItem.IsCritical)
        {
            Singleton<HintController>.Instance.ShowHint(transform, damageValue, Color.red, DefaultShowingTime, scaleDuration: CRITICAL_HINT_SCALE);
        }
        else
        {
            Singleton<HintController>.Instance.ShowHint(transform, damageValue, Color.white, DefaultShowingTime);
        }
    }

    public static void ShowDamageHint(Transform transform, ShotDamage damage)
    {
        var damageValue = string.Format("-{0}", damage.Amount);
        if (damage.IsFatal || damage.IsCritical)
        {
            Singleton<HintController>.Instance.ShowHint(transform, damageValue, Color.red, DefaultShowingTime, scaleDuration: CRITICAL_HINT_SCALE);
        }
        else
        {
            Singleton<HintController>.Instance.ShowHint(transform, damageValue, Color.white, DefaultShowingTime);
        }
    }

    /// <summary>
    /// Plain integer damage carries no fatal or critical flags, so it is always shown in white.
    /// </summary>
    public static void ShowDamageHint(Transform transform, int damage)
    {
        var damageValue = string.Format("-{0}", damage);
        Singleton<HintController>.Instance.ShowHint(transform, damageValue, Color.white, DefaultShowingTime);
    }

    public static void ShowMissHint(Transform transform)
    {
        // The miss text comes from the Hints localization table.
        var missHint = Loc.GetTranslation("Hints", "MissHint");
        Singleton<HintController>.Instance.ShowHint(transform, missHint, Color.white, DefaultShowingTime);
    }
}
