/*
 * Skill details panel. ShowSkillInfo sets up the caption, parameter bars, improvements, soldier
 * classes and progress from the skill config, and UpdateSkillInfo later refreshes the same views
 * for a new level, so it needs ShowSkillInfo to have run first. The instant level-up block is
 * shown only below max level and only when the caller enables it: VIP players see a skill-point
 * price and a button that raises LevelUp, while others see a button that opens the VIP join popup.
 * The view does not level the skill up itself; listeners of LevelUp do.
 */
using System;
using System.Globalization;
using Dranera.PocketTroopers.Common;
using Dranera.PocketTroopers.Common.Configuration;
using Dranera.PocketTroopers.Common.Models;
using UnityEngine;
using Dranera.PocketTroopers;

public sealed class SkillInfoView : MonoBehaviour
{
    [SerializeField] private RepositionController repositionController;

    [SerializeField] private SkillView captionSkillView;

    [Separator("Skill parameters")]
    [SerializeField] private SkillParametersView skillParametersView;
    [SerializeField] private SkillImprovementsView improvementsView;
    [SerializeField] private SkillAvailableSoldierClassesView skillAvailableSoldierClassesView;

    [Separator("Skill upgrade progress")]
    [SerializeField] private GameObject skillLevelGameObject;
    [SerializeField] private UILabel skillLevelLabel;
    [SerializeField] private UILabel skillUpgradeProgressLabel;
    [SerializeField] private UISlider skillUpgradeProgress;
    [SerializeField] private GameObject startIcon;

    [Separator("Instant level-up")]
    [SerializeField] private PriceView instantLevelUpPriceView;
    [SerializeField] private UIEventButton instantLevelUpEnabledButton;
    [SerializeField] private UIEventButton instantLevelUpDisabledButton;
    [SerializeField] private GameObject instantLevelUpEnabled;
    [SerializeField] private GameObject instantLevelUpDisabled;

    [SerializeField] private GameObject skillMergeFX;
    /// <summary>
    /// Config provider used for skill configs, the attack scale and level-up prices.
    /// </summary>
    private GameConfigProvider cfg = new GameConfigProvider();

    public event Action LevelUp;

    private void Awake()
    {
        instantLevelUpEnabledButton.Click += InstantLevelUpEnabledButton_OnClick;
        instantLevelUpDisabledButton.Click += InstantLevelUpDisabledButton_OnClick;
    }

    public void ShowSkillInfo(Skill skill, bool showProgressInfo)
    {
        var normalizedLevel = skill.NormalizedLevel;
        SkillConfig skillConfig = cfg.GetSkillConfig(skill.Name);
        // The level and progress block is toggled by showProgressInfo; UpdateSkillProgress still
        // fills it either way.
        skillLevelGameObject.SetActive(showProgressInfo);
        skillParametersView.Setup(normalizedLevel, skillConfig, cfg.AttackSkillConfig);
        improvementsView.Show(normalizedLevel, skillConfig, showProgressInfo);
        skillAvailableSoldierClassesView.Setup(skill.Name);
        // ShowSkillInfo leaves the level-up buttons as they were; callers set them with
        // TryEnableLevelUp or DisableLevelUp.
        UpdateUI(skill, normalizedLevel);
    }

    public void UpdateSkillInfo(Skill skill)
    {
        var normalizedLevel = skill.NormalizedLevel;
        // Only the level is passed here; the parameter views reuse the configs stored by
        // ShowSkillInfo.
        skillParametersView.UpdateLevel(normalizedLevel);
        improvementsView.UpdateLevel(normalizedLevel, true);
        UpdateUI(skill, normalizedLevel);
        TryEnableLevelUp(skill);
    }

    public void ShowLevelUpEffect()
    {
        // The effect is instantiated without a parent and placed at the caption skill's world
        // position.
        GameObject fxObject = Instantiate(skillMergeFX);
        fxObject.transform.position = captionSkillView.transform.position;
    }

    public void TryEnableLevelUp(Skill skill)
    {
        UpdateInstantLevelUpButton(skill, true);
    }
    
    public void DisableLevelUp(Skill skill)
    {
        UpdateInstantLevelUpButton(skill, false);
    }

    private void UpdateUI(Skill skill, int normalizedLevel)
    {
        UpdateSkillView(skill);
        UpdateSkillProgress(skill, normalizedLevel, skill.IsMaxLevel);
        // Layout is repositioned last, after every child view has been updated.
        repositionController.Reposition(true);
    }

    private void ShowInstantLevelUpPrice(int skillPointsPrice)
    {
        var instantSkillLevelUpButtonText = GetTranslation("InstantSkillLevelUpEnabledButton");
        // The translated text takes the price as {0}, so a price of 25 puts 25 into the button
        // text.
        var text = string.Format(instantSkillLevelUpButtonText, skillPointsPrice);
        Price price = new Price(PriceType.Stars, skillPointsPrice, text);

        instantLevelUpPriceView.ShowPrice(price);
    }

    private void UpdateSkillView(Skill skill)
    {
        captionSkillView.Initialize(skill);
        captionSkillView.IsInteractive = false;
    }

    private string GetTranslation(string key)
    {
        return Loc.GetTranslation("PopupSkillInfo", key);
    }

    private void UpdateSkillProgress(Skill skill, int skillNormalizedLevel, bool isMaxLevel)
    {
        skillLevelLabel.text = skillNormalizedLevel.ToString(CultureInfo.InvariantCulture);
        startIcon.SetActive(!isMaxLevel);
        if (isMaxLevel)
        {
            skillUpgradeProgressLabel.text = GetTranslation("MaxLevelAchieved");
            skillUpgradeProgress.value = 1.0f;
        }
        else
        {
            int overweight = skill.GetOverweightAtCurrentLevel();
            int weightRequiredToNextLevel = skill.GetWeightRequiredToNextLevel();

            // Progress is overweight over the full span of the level: with 30 gathered and 70
            // still needed, the bar is 30 / 100 = 0.3 and the label reads 30/100.
            skillUpgradeProgress.value = overweight / (float)(weightRequiredToNextLevel + overweight);
            skillUpgradeProgressLabel.text = string.Format("{0}/{1}", overweight, weightRequiredToNextLevel + overweight);
        }
    }

    private void UpdateInstantLevelUpButton(Skill skill, bool isInstantLevelUpEnabled)
    {
        // Both buttons are hidden at max level or when the caller disables level-up.
        if (skill.IsMaxLevel || !isInstantLevelUpEnabled)
        {
            instantLevelUpDisabled.SetActive(false);
            instantLevelUpEnabled.SetActive(false);
            return;
        }

        bool isVipActive = GameContext.Game.Player.VipSubscription.IsActive;
        instantLevelUpEnabled.SetActive(isVipActive);
        instantLevelUpDisabled.SetActive(!isVipActive);

        // The price is computed and shown only for VIP players, whose enabled button raises
        // LevelUp.
        if (isVipActive)
        {
            var levelUpCost = cfg.GetSkillUpgradePrice(skill);
            ShowInstantLevelUpPrice(levelUpCost);
        }
    }

    private void InstantLevelUpEnabledButton_OnClick()
    {
        OnLevelUp();
    }

    private void InstantLevelUpDisabledButton_OnClick()
    {
        // A non-VIP click opens the VIP join popup, passing true.
        PopupManager.ShowVipJoinPopup(true);
    }

    private void OnLevelUp()
    {
        if (LevelUp != null)
        {
            LevelUp();
        }
    }
}
