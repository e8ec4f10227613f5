/*
 * Fills a chest card for a skill reward. Setup builds a Skill from the first entry of the reward's
 * first skill collection, passes it to the skill icon, shows its level in a localized label, and
 * sets the title to the configured color code followed by the localized skill name. The collect
 * effect starts at the icon's position projected from the base camera into the main UI camera.
 */
using System.Collections.Generic;
using System.Linq;
using Dranera.PocketTroopers.Common;
using UnityEngine;

/// <summary>
/// Script responsible for visualization of skill rewards.
/// </summary>
public sealed class ChestSkillRewardView : ChestRewardView
{
    #region Inspector fields

    [Tooltip("Script visualizing the skill.")]
    [SerializeField]
    private SkillIcon skillIcon;

    [Tooltip("Label showing level of visualizing skill.")]
    [SerializeField]
    private UILabel skillLevelLabel;
    #endregion

    #region Inner fields
    private GameConfigProvider cfg = new GameConfigProvider();

    #endregion

    #region Public properties

    public override RewardCollectVisualizationSettings CollectVisualizationSettings
    {
        get
        {
            var iconPosition = skillIcon.transform.position;
            var projectedPoint = MilitaryBaseCameraManager.Instance.Camera.ProjectPointTo(MainUICamera.Instance.Camera, iconPosition);
            var skillCollectFxVisualizationSettings = new SkillCollectVisualizationSettings(skillIcon, projectedPoint, COLLECT_FX_NORMALIZED_DURATION);
            var fxSettings = new List<RewardComponentFxVisualizationSettings> { skillCollectFxVisualizationSettings };
            return new RewardCollectVisualizationSettings(fxSettings);
        }
    }

    #endregion

    #region Public methods

    public override void Setup(PlayerReward reward)
    {
        // First throws when the outer or the inner collection is empty, so the reward must hold at
        // least one skill.
        var skillInfo = reward.Skills.First().ToList();
        var skill = GetSkill(skillInfo);
        skillIcon.Initialize(skill);
        skillLevelLabel.text = Loc.GetFormatedTranslation("PopupSkillInfo", "SkillLevelLong", skill.Level);
        SetTitle(GetTitle(skill));
    }

    /// <summary>
    /// True when Skills appears anywhere in the list, whatever else it holds.
    /// </summary>
    public override bool CanShow(IList<PlayerRewardComponent> rewardComponents)
    {
        for (int i = 0; i < rewardComponents.Count; i++)
        {
            var component = rewardComponents[i];
            if (component == PlayerRewardComponent.Skills)
            {
                return true;
            }
        }

        return false;
    }
    #endregion

    #region Private methods

    private static Skill GetSkill(IList<SkillData> skillInfo)
    {
        var skillData = skillInfo.First();
        return new Skill(skillData.Name, skillData.Value, skillData.IsBroken);
    }

    private string GetTitle(Skill skillInfo)
    {
        // The color code string is placed directly before the skill name in the title text.
        string color = cfg.GetSkillBackgroundColorCode(skillInfo.Name);
        string label = LocUtils.Skill.GetSkillName(skillInfo.Name);
        return color + label;
    }

    #endregion
}
