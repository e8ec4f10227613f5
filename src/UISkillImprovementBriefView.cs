/*
 * Fills a compact improvement row with the localized name and a toggle. The name is always styled
 * as unlocked, and the toggle is active once the skill level has reached the improvement's unlock
 * level; isShowUpgrades is not used.
 */
using UnityEngine;
using Dranera.PocketTroopers.Common.Configuration;

public sealed class UISkillImprovementBriefView : UISkillImprovementView
{
    [SerializeField, Tooltip("Label visualizing name of the improvement.")]
    private UILabel nameLabel;

    [SerializeField, Tooltip("Toggle visualizing state of the improvement - whether it's already unlocked or not.")]
    private GameObject improvementUnlockedToggle;

    [SerializeField, Tooltip("Generic settings of improvements visualization.")]
    private SkillImprovementSettings settings;


    public override void Setup(SkillImprovementConfig improvement, int skillLevel, bool isShowUpgrades)
    {
        nameLabel.text = LocUtils.Skill.GetSkillImprovementName(improvement, skillLevel);
        nameLabel.effectStyle = UILabel.Effect.Outline;
        nameLabel.effectDistance = new Vector2(2, 2);
        // The name keeps the unlocked color and outline even while the improvement is locked; only
        // the toggle shows the lock state.
        nameLabel.color = settings.UnlockedNameColor;

        improvementUnlockedToggle.gameObject.SetActive(IsImprovementUnlocked(improvement, skillLevel));      
    }

    /// <summary>
    /// For example, with an unlock level of 5, a skill level of 4 gives false and hides the toggle.
    /// </summary>
    private bool IsImprovementUnlocked(SkillImprovementConfig improvement, int skillLevel)
    {
        // At exactly the unlock level the toggle is on. The
        // complete view counts that same level as unlocked.
        return improvement.GetUnlockLevel() <= skillLevel;
    }
}
