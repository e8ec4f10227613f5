/*
 * A base for improvement views: subclasses implement Setup, and GetTranslation looks up keys in
 * the PopupSkillInfo localization section.
 */
using UnityEngine;
using Dranera.PocketTroopers.Common.Configuration;

public abstract class UISkillImprovementView : MonoBehaviour
{
    public abstract void Setup(SkillImprovementConfig improvement, int skillLevel, bool isShowUpgrades);

    protected string GetTranslation(string key)
    {
        return Loc.GetTranslation("PopupSkillInfo", key);
    }
}
