/*
 * Shows up to four bars for a skill (damage, range, accuracy and ammo), each scaled to the attack
 * config's indicator scale, using a fixed pool of views set up in the scene. Setup deactivates the
 * whole pool, then takes the first inactive view for each parameter the skill has, in that order,
 * and records it in a cache. UpdateLevel recomputes only the cached bars from the configs Setup
 * stored, so Setup must run first. When the pool has fewer views than parameters, the extra
 * parameters get no bar.
 */
using System.Collections.Generic;
using System.Linq;
using Dranera.PocketTroopers.Common.Configuration;
using UnityEngine;

public sealed class SkillParametersView : MonoBehaviour
{
    [SerializeField]
    private UISkillParameter[] skillParams;

    /// <summary>
    /// Views used by the current skill, in the order they were filled; UpdateSkillParams walks this
    /// list.
    /// </summary>
    private List<UISkillParameter> skillParametersCache;
    /// <summary>
    /// The skill and attack configs are kept from Setup so UpdateLevel can recompute values from a
    /// level alone.
    /// </summary>
    private SkillConfig skillConfig;
    private AttackSkillConfig attackSkillConfig;

    public void Setup(int skillNormalizedLevel, SkillConfig skillConfig, AttackSkillConfig attackSkillConfig)
    {
        this.skillConfig = skillConfig;
        this.attackSkillConfig = attackSkillConfig;

        FillSkillParams(skillConfig, skillNormalizedLevel, attackSkillConfig);
    }

    public void UpdateLevel(int skillNormalizedLevel)
    {
        UpdateSkillParams(skillNormalizedLevel);
    }

    private void AddSkillParamItem(string parameterName, int parameterValue, int parameterMaxValue, int parameterTotalValue, UISkillParameter.SkillParameterType parameterType)
    {
        // The first view whose GameObject is inactive is taken; if none remains, the parameter is
        // skipped without error.
        UISkillParameter item = skillParams.FirstOrDefault(view => !view.gameObject.activeSelf);
        if (item != null)
        {
            item.gameObject.SetActive(true);
            item.Setup(parameterName, parameterValue, parameterMaxValue, parameterTotalValue, parameterType);
            skillParametersCache.Add(item);
        }
    }

    private void FillSkillParams(SkillConfig skillConfig, int skillLevel, AttackSkillConfig attackSkillConfig)
    {
        // A new list is made before ClearSkillParams, which calls Clear on it; on the first Setup
        // the field would otherwise still be null.
        skillParametersCache = new List<UISkillParameter>();
        ClearSkillParams();

        var numbersScaleMaxValue = attackSkillConfig.IndicatorMaxValue;

        if (skillConfig.HasDamage)
        {
            // The stat is divided by the attack config maximum, multiplied by the indicator scale
            // and rounded: damage 45 with MaxDamage 150 and IndicatorMaxValue 10 gives 45 / 150 *
            // 10 = 3. The cast makes the division floating point, and Mathf.Round rounds halves to
            // even, so 2.5 becomes 2.
            var damageParameterValue = (int)Mathf.Round((float)skillConfig.GetDamage(skillLevel) / attackSkillConfig.MaxDamage * numbersScaleMaxValue);
            // The same scale applied to the value at MaxLevel gives the bar's reachable cap, while
            // the indicator scale itself is passed as the total.
            var damageParameterMaxValue = (int)Mathf.Round((float)skillConfig.GetDamage(skillConfig.MaxLevel) / attackSkillConfig.MaxDamage * numbersScaleMaxValue);
            AddSkillParamItem(GetTranslation("ParamDamage"), damageParameterValue, damageParameterMaxValue, numbersScaleMaxValue, UISkillParameter.SkillParameterType.Damage);
        }

        if (skillConfig.HasRange)
        {
            var rangeParameterValue = (int)Mathf.Round((float)skillConfig.GetRange(skillLevel) / attackSkillConfig.MaxRange * numbersScaleMaxValue);
            var rangeParameterMaxValue = (int)Mathf.Round((float)skillConfig.GetRange(skillConfig.MaxLevel) / attackSkillConfig.MaxRange * numbersScaleMaxValue);
            AddSkillParamItem(GetTranslation("ParamRange"), rangeParameterValue, rangeParameterMaxValue, numbersScaleMaxValue, UISkillParameter.SkillParameterType.Range);
        }

        if (skillConfig.HasAccuracy)
        {
            var accuracyParameterValue = (int)Mathf.Round((float)skillConfig.GetAccuracy(skillLevel) / attackSkillConfig.MaxHitChance * numbersScaleMaxValue);
            var accuracyParameterMaxValue = (int)Mathf.Round((float)skillConfig.GetAccuracy(skillConfig.MaxLevel) / attackSkillConfig.MaxHitChance * numbersScaleMaxValue);
            AddSkillParamItem(GetTranslation("ParamAccuracy"), accuracyParameterValue, accuracyParameterMaxValue, numbersScaleMaxValue, UISkillParameter.SkillParameterType.Accuracy);
        }

        if (skillConfig.HasAmmo)
        {
            var ammoParameterValue = (int)Mathf.Round((float)skillConfig.GetAmmo(skillLevel) / attackSkillConfig.MaxAmmo * numbersScaleMaxValue);
            var ammoParameterMaxValue = (int)Mathf.Round((float)skillConfig.GetAmmo(skillConfig.MaxLevel) / attackSkillConfig.MaxAmmo * numbersScaleMaxValue);
            AddSkillParamItem(GetTranslation("ParamAmmo"), ammoParameterValue, ammoParameterMaxValue, numbersScaleMaxValue, UISkillParameter.SkillParameterType.Ammo);
        }
    }

    private string GetTranslation(string key)
    {
        return Loc.GetTranslation("PopupSkillInfo", key);
    }

    private void ClearSkillParams()
    {
        // Every pooled view is deactivated, which marks it free for AddSkillParamItem.
        for (int i = 0; i < skillParams.Length; i++)
        {
            UISkillParameter skillParam = skillParams[i];
            skillParam.gameObject.SetActive(false);
        }

        skillParametersCache.Clear();
    }

    private void UpdateSkillParams(int skillLevel)
    {
        // This reads the attackSkillConfig stored by Setup, so calling it before Setup throws
        // NullReferenceException.
        var numbersScaleMaxValue = attackSkillConfig.IndicatorMaxValue;
        // Each cached view is matched by its type and recomputed with the same formula as
        // FillSkillParams, so a bar's value and cap change while the view keeps its place.
        foreach (var skillParameter in skillParametersCache)
        {
            if (skillParameter.ParameterType == UISkillParameter.SkillParameterType.Accuracy)
            {
                var accuracyParameterValue = (int)Mathf.Round((float)skillConfig.GetAccuracy(skillLevel) / attackSkillConfig.MaxHitChance * numbersScaleMaxValue);
                var accuracyParameterMaxValue = (int)Mathf.Round((float)skillConfig.GetAccuracy(skillConfig.MaxLevel) / attackSkillConfig.MaxHitChance * numbersScaleMaxValue);
                skillParameter.UpdateProgress(accuracyParameterValue, accuracyParameterMaxValue, numbersScaleMaxValue);
            }

            if (skillParameter.ParameterType == UISkillParameter.SkillParameterType.Damage)
            {
                var damageParameterValue = (int)Mathf.Round((float)skillConfig.GetDamage(skillLevel) / attackSkillConfig.MaxDamage * numbersScaleMaxValue);
                var damageParameterMaxValue = (int)Mathf.Round((float)skillConfig.GetDamage(skillConfig.MaxLevel) / attackSkillConfig.MaxDamage * numbersScaleMaxValue);
                skillParameter.UpdateProgress(damageParameterValue, damageParameterMaxValue, numbersScaleMaxValue);
            }

            if (skillParameter.ParameterType == UISkillParameter.SkillParameterType.Ammo)
            {
                var ammoParameterValue = (int)Mathf.Round((float)skillConfig.GetAmmo(skillLevel) / attackSkillConfig.MaxAmmo * numbersScaleMaxValue);
                var ammoParameterMaxValue = (int)Mathf.Round((float)skillConfig.GetAmmo(skillConfig.MaxLevel) / attackSkillConfig.MaxAmmo * numbersScaleMaxValue);
                skillParameter.UpdateProgress(ammoParameterValue, ammoParameterMaxValue, numbersScaleMaxValue);
            }

            if (skillParameter.ParameterType == UISkillParameter.SkillParameterType.Range)
            {
                var rangeParameterValue = (int)Mathf.Round((float)skillConfig.GetRange(skillLevel) / attackSkillConfig.MaxRange * numbersScaleMaxValue);
                var rangeParameterMaxValue = (int)Mathf.Round((float)skillConfig.GetRange(skillConfig.MaxLevel) / attackSkillConfig.MaxRange * numbersScaleMaxValue);
                skillParameter.UpdateProgress(rangeParameterValue, rangeParameterMaxValue, numbersScaleMaxValue);
            }
        }
    }
}
