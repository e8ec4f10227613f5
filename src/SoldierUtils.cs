using Dranera.PocketTroopers.Common;
using Dranera.PocketTroopers.Common.Simulation;
using Dranera.PocketTroopers.Common.Utils;
using System.Collections.Generic;
using Dranera.PocketTroopers.Common.Configuration;

public static class SoldierUtils
{
    /// <summary>
    /// Returns the weapon of the usable active skill in the lowest-indexed slot, or
    /// (WeaponName)1000 when no such skill has a weapon. Empty, passive and broken slots are
    /// skipped.
    /// </summary>
    public static WeaponName GetPreferredWeaponFromSkillSlots(IEnumerable<SkillSlot> skillSlots)
    {
        int? preferredSlotIndex = null;
        WeaponName weaponName = (WeaponName)1000;

        foreach (var slot in skillSlots)
        {
            if (slot.IsEmpty || !(slot is ActiveSkillSlot) || slot.Skill.IsBroken)
            {
                continue;
            }

            WeaponName skillWeapon = SkillUtils.GetSkillWeapon(slot.Skill.Name);

            if (skillWeapon == (WeaponName)1000)
            {
                continue;
            }

            // A slot with a higher index than the current choice is skipped. Given the same index,
            // a later slot replaces the earlier one.
            if (preferredSlotIndex.HasValue && preferredSlotIndex < slot.Index)
            {
                continue;
            }

            preferredSlotIndex = slot.Index;
            weaponName = skillWeapon;
        }

        return weaponName;
    }
    
    /// <summary>This method is used for estimating soldier's parameter total increase.</summary>
    /// <param name="soldierClass">Class of the soldier.</param>
    /// <param name="soldierActiveSkills">Soldier active skills.</param>
    /// <param name="squadActiveSkills">Squad active skills.</param>
    /// <param name="parameterType">Parameter type.</param>
    /// <returns>Soldier's [HP, Attack, Defense or Accuracy] total increase.</returns>
    public static int GetParameterTotalIncrease(SoldierClass soldierClass, IEnumerable<Skill> soldierActiveSkills, IEnumerable<Skill> squadActiveSkills, BaseParameter parameterType)
    {
        AssertUtils.NotNull(soldierActiveSkills, "soldierActiveSkills");

        List<int> increaseValues = GetParameterIncreaseValues(soldierClass, soldierActiveSkills, squadActiveSkills, parameterType);
        int totalIncrease = 0;
        foreach (int value in increaseValues)
        {
            totalIncrease += value;
        }

        return totalIncrease;
    }

    /// <summary>This method is used for estimating soldier's parameter increase values for each active skill's parameter value.</summary>
    /// <param name="soldierClass">Class of the soldier.</param>
    /// <param name="soldierActiveSkills">If there are more than one skill then the total increase amount should be equal to the sum of all edited skills. It means that the result could be changed.</param>
    /// <param name="squadActiveSkills">Squad active skills.</param>
    /// <param name="parameterType">Parameter type.</param>
    /// <returns>Soldier's [HP, Attack, Defense or Accuracy] values per skill.</returns>
    public static List<int> GetParameterIncreaseValues(SoldierClass soldierClass, IEnumerable<Skill> soldierActiveSkills, IEnumerable<Skill> squadActiveSkills, BaseParameter parameterType)
    {
        AssertUtils.NotNull(soldierActiveSkills, "soldierActiveSkills");

        string parameterModifierKey = ConfigConstants.GetParameterModifierKey(parameterType);
        List<int> values = new List<int>();
        var cfg = new GameConfigProvider();
        foreach (var skill in soldierActiveSkills)
        {
            if (skill != null && !skill.IsBroken)
            {
                SkillConfig skillCfg = cfg.GetSkillConfig(skill.Name);
                // Skill levels are 1-based, so level n reads LevelsConfig[n - 1]. A level above
                // the configured count contributes nothing. A level of zero or below would index
                // out of range.
                if (skillCfg.LevelsConfig.Count >= skill.Level)
                {
                    SkillLevelConfig levelCfg = skillCfg.LevelsConfig[skill.Level - 1];
                    object value;
                    if (levelCfg.Parameters != null && levelCfg.Parameters.TryGetValue(parameterModifierKey, out value))
                    {
                        // Values are cast straight to int, so a config entry of another boxed type
                        // throws InvalidCastException.
                        values.Add((int)value);
                    }
                }
            }
        }

        // A null squad list means no ally bonuses. A null soldier list is rejected by the
        // assertion.
        if (squadActiveSkills != null)
        {
            List<int> allyParameterIncreaseValues = GetAllyParameterModifierValues(soldierClass, squadActiveSkills, parameterType);
            values.AddRange(allyParameterIncreaseValues);
        }

        return values;
    }

    private static List<int> GetAllyParameterModifierValues(SoldierClass soldierClass, IEnumerable<Skill> squadActiveSkills, BaseParameter parameterType)
    {
        List<int> values = new List<int>();
        string parameterModifierKey = ConfigConstants.GetAllyParameterModifierKey(parameterType);
        var cfg = new GameConfigProvider();
        foreach (var skill in squadActiveSkills)
        {
            if (skill != null && !skill.IsBroken)
            {
                SkillConfig skillCfg = cfg.GetSkillConfig(skill.Name);
                if (skillCfg.LevelsConfig.Count >= skill.Level)
                {
                    SkillLevelConfig levelCfg = skillCfg.LevelsConfig[skill.Level - 1];
                    object value;
                    if (levelCfg.Parameters != null && levelCfg.Parameters.TryGetValue(parameterModifierKey, out value))
                    {
                        var allyParameterBonus = (AllyParameterBonusConfig)value;
                        // An ally bonus counts only when the soldier's class is listed among the
                        // affected classes.
                        if (allyParameterBonus.AffectedClasses.Contains(soldierClass))
                        {
                            values.Add(allyParameterBonus.Amount);
                        }
                    }
                }
            }
        }

        return values;
    }
}
