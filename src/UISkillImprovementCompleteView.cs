/*
 * Fills a full improvement card from its config at a given skill level: name, value progress and
 * description, then locked or unlocked styling from SkillImprovementSettings, and finally a table
 * reposition. A locked card shows the required unlock level, the "Locked" icon and a name without
 * outline. An unlocked card shows the level of the next upgrade, or nothing once the value has
 * reached MaxValue, and uses an icon named after the improvement.
 */
using UnityEngine;
using Dranera.PocketTroopers.Common.Configuration;

public sealed class UISkillImprovementCompleteView : UISkillImprovementView
{
    [SerializeField, Tooltip("Label visualizing name of the improvement.")]
    private UILabel nameLabel;

    [SerializeField, Tooltip("Label visualizing the next level of the skill the improvement will be upgraded.")]
    private UILabel upgradableLabel;

    [SerializeField, Tooltip("View visualizing the progress of improvement upgrade.")]
    private UICellProgressBar parameterProgress;

    [SerializeField, Tooltip("Label describing the improvement.")]
    private UILabel descriptionLabel;

    [SerializeField, Tooltip("Icon describing improvement.")]
    private UISprite iconSprite;

    [SerializeField, Tooltip("Table responsible for layout of UI elements.")]
    private UITable descriptionTable;

    [SerializeField, Tooltip("Generic settings of improvements visualization.")]
    private SkillImprovementSettings settings;

    public override void Setup(SkillImprovementConfig improvement, int skillLevel, bool isShowUpgrades)
    {
        nameLabel.text = LocUtils.Skill.GetSkillImprovementName(improvement, skillLevel);
        // The bar shows the value at this skill level against the improvement's MaxValue.
        parameterProgress.Set(improvement.GetValue(skillLevel), improvement.MaxValue);
        descriptionLabel.text = LocUtils.Skill.GetSkillImprovementDescription(improvement, skillLevel);

        // The card is locked while the unlock level is above the skill level: with an unlock level
        // of 5, level 4 is locked and level 5 is not.
        if (IsImprovementLocked(improvement, skillLevel))
        {
            SetupLockedImprovement(improvement);
        }
        else
        {
            SetupUnlockedImprovement(improvement, skillLevel);
        }

        // Both branches set the upgrade text, but the label is shown only when isShowUpgrades is
        // true.
        upgradableLabel.gameObject.SetActive(isShowUpgrades);
        // Runs last so the layout accounts for the new label texts and the upgrade label's
        // visibility.
        descriptionTable.Reposition();
    }

    private void SetupLockedImprovement(SkillImprovementConfig improvement)
    {
        // The translated LevelRequired string is used as a format whose argument is the unlock
        // level.
        upgradableLabel.text = string.Format(GetTranslation("LevelRequired"), improvement.GetUnlockLevel());
        upgradableLabel.color = settings.LockedColor;
        descriptionLabel.color = settings.LockedDescriptionColor;

        // Each branch sets the outline, the colors and the icon, so styling from an earlier Setup
        // on the same view does not carry over.
        nameLabel.effectStyle = UILabel.Effect.None;
        nameLabel.color = settings.LockedNameColor;
        iconSprite.SetSpritePicture("Locked");
    }

    private void SetupUnlockedImprovement(SkillImprovementConfig improvement, int skillLevel)
    {
        // At or above MaxValue there is no further upgrade, so the label is cleared.
        if (improvement.GetValue(skillLevel) >= improvement.MaxValue)
        {
            upgradableLabel.text = string.Empty;
        }
        else
        {
            int nextLevel = improvement.GetNextLevelToUpgrade(skillLevel);
            // The translated LevelToNextRequired string takes the next upgrade level as its format
            // argument.
            upgradableLabel.text = string.Format(GetTranslation("LevelToNextRequired"), nextLevel);
        }

        upgradableLabel.color = settings.UnlockedColor;
        descriptionLabel.color = settings.UnlockedDescriptionColor;

        nameLabel.effectStyle = UILabel.Effect.Outline;
        nameLabel.effectDistance = new Vector2(2, 2);
        nameLabel.color = settings.UnlockedNameColor;

        // The icon sprite name is the improvement's Name turned into a string.
        iconSprite.SetSpritePicture(improvement.Name.ToString());
    }

    private bool IsImprovementLocked(SkillImprovementConfig improvement, int skillLevel)
    {
        return improvement.GetUnlockLevel() > skillLevel;
    }
}
