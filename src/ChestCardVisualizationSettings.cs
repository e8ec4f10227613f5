/*
 * Maps a reward with exactly one component to the effects and colors of its chest card. The
 * constructor fixes that component, and each property switches on it. Cash, gold, skill points and
 * VIP use fixed colors together with amount or configured duration thresholds. Skills derive every
 * flag and color from the rarity of the first skill, looked up in a shared config provider. Each
 * getter recomputes its answer on every read.
 */
using System;
using System.Linq;
using Dranera.PocketTroopers.Common;
using UnityEngine;

/// <summary>
/// Container for the display settings of the chest card representing a unique reward component.
/// </summary>
public sealed class ChestCardVisualizationSettings
{
    #region Nested types

    /// <summary>
    /// Grade returned by GlowType and FlashType, where None means that kind of effect is absent.
    /// </summary>
    public enum VFXType
    {
        None,
        Ordinary,
        Epic
    }

    #endregion

    #region Inner fields

    private readonly PlayerReward reward;
    /// <summary>
    /// Static, so one provider serves every settings instance for all rarity and VIP duration
    /// lookups.
    /// </summary>
    private static GameConfigProvider cfg = new GameConfigProvider();

    #endregion

    #region Constructor

    public ChestCardVisualizationSettings(PlayerReward reward)
    {
        this.reward = reward;
        // Throws ArgumentException when the reward has zero or several components, so every getter
        // below can assume exactly one.
        RewardComponent = GetRewardComponent(reward);
    }

    #endregion

    #region Properties

    public PlayerRewardComponent RewardComponent { get; private set; }

    /// <summary>
    /// Indicates whether the chest card has animation that lasts the whole shopping.
    /// </summary>
    public bool HasEpicAnimation
    {
        get
        {
            // Only a Red skill has the epic animation; every other component, including unknown
            // ones, gives false. HasTwist gives the same answer for every input.
            switch (RewardComponent)
            {
                case PlayerRewardComponent.Gold:
                case PlayerRewardComponent.Cash:
                case PlayerRewardComponent.SkillPoints:
                case PlayerRewardComponent.VipSubscripton:
                    return false;

                case PlayerRewardComponent.Skills:
                    var skillData = GetSkill();
                    SkillRarity rarity = cfg.GetSkillRarity(skillData.Name);
                    return rarity == SkillRarity.Red;

                default:
                    return false;
            }
        }
    }

    /// <summary>
    /// Type of the visual effect shown as the glow around the chest card (Epic or Ordinary).
    /// </summary>
    public VFXType GlowType
    {
        get
        {
            switch (RewardComponent)
            {
                case PlayerRewardComponent.Cash:
                    // Cash needs at least 100000 virtual money for an Ordinary glow, so 99999
                    // gives None; cash never glows Epic.
                    return reward.Money.Virtual >= 100000 ? VFXType.Ordinary : VFXType.None;

                case PlayerRewardComponent.Gold:
                    // Gold always glows: 500 or more real money is Epic, while 499 is Ordinary.
                    return reward.Money.Real >= 500 ? VFXType.Epic : VFXType.Ordinary;

                case PlayerRewardComponent.SkillPoints:
                    // Skill points at or above 500 glow Ordinary; anything below gets no glow.
                    return reward.SkillPoints >= 500 ? VFXType.Ordinary : VFXType.None;

                case PlayerRewardComponent.VipSubscripton:
                    // A VIP duration strictly above the threshold gives Epic, while one equal
                    // to or below it gives Ordinary, in line with the flash and bleach checks.
                    return cfg.GetVipSudscriptionDuration(reward.VipSubscriptionId) > Constants.Workbench.VIP_REWARD_DURATION_FOR_DISAPOINTNESS ? VFXType.Epic : VFXType.Ordinary;

                case PlayerRewardComponent.Skills:
                    var skillData = GetSkill();
                    return GetGlowType(skillData);

                default:
                    return VFXType.None;
            }
        }
    }

    /// <summary>
    /// Type of the visual effect shown as the flash above the chest card  (Epic or Ordinary).
    /// </summary>
    public VFXType FlashType
    {
        get
        {
            switch (RewardComponent)
            {
                case PlayerRewardComponent.Cash:
                case PlayerRewardComponent.SkillPoints:
                    // Cash and skill points never flash, whatever their amount.
                    return ChestCardVisualizationSettings.VFXType.None;

                case PlayerRewardComponent.Gold:
                    // Gold uses the same 500 threshold as its Epic glow, but its flash is only
                    // ever Ordinary.
                    return reward.Money.Real >= 500 ? VFXType.Ordinary : VFXType.None;

                case PlayerRewardComponent.VipSubscripton:
                    // VIP flashes only when its configured duration is strictly above the
                    // threshold, so an equal duration gives None.
                    return cfg.GetVipSudscriptionDuration(reward.VipSubscriptionId) > Constants.Workbench.VIP_REWARD_DURATION_FOR_DISAPOINTNESS ? VFXType.Ordinary : VFXType.None;

                case PlayerRewardComponent.Skills:
                    var skillData = GetSkill();
                    return GetFlashType(skillData);

                default:
                    return VFXType.None;
            }
        }
    }

    /// <summary>
    /// Determines whether chest card should have a visual effect of unfolding.
    /// </summary>
    public bool HasBleach
    {
        get
        {
            // For every component this is true exactly when FlashType is not None: gold at 500 or
            // more, VIP above the duration threshold, and Purple or Red skills.
            switch (RewardComponent)
            {
                case PlayerRewardComponent.Cash:
                case PlayerRewardComponent.SkillPoints:
                    return false;

                case PlayerRewardComponent.Gold:
                    return reward.Money.Real >= 500;

                case PlayerRewardComponent.VipSubscripton:
                    return cfg.GetVipSudscriptionDuration(reward.VipSubscriptionId) > Constants.Workbench.VIP_REWARD_DURATION_FOR_DISAPOINTNESS;

                case PlayerRewardComponent.Skills:
                    var skillData = GetSkill();
                    return HasBleachVFX(skillData);

                default:
                    return false;
            }
        }
    }

    /// <summary>
    /// Determines whether chest card should have a visual effect of 'magically' revealing its content.
    /// </summary>
    public bool HasTwist
    {
        get
        {
            // Only Red skills get the twist, the same condition as HasEpicAnimation.
            switch (RewardComponent)
            {
                case PlayerRewardComponent.Gold:
                case PlayerRewardComponent.Cash:
                case PlayerRewardComponent.SkillPoints:
                case PlayerRewardComponent.VipSubscripton:
                    return false;

                case PlayerRewardComponent.Skills:
                    var skillData = GetSkill();
                    return HasTwistVFX(skillData);

                default:
                    return false;
            }
        }
    }

    /// <summary>
    /// Color of the visual effects shown on the chest card.
    /// </summary>
    public Color VfxColor
    {
        get
        {
            // Cash and skill points share green, gold is orange, VIP is scarlet, skills follow
            // rarity, and unknown components fall back to green.
            switch (RewardComponent)
            {
                case PlayerRewardComponent.Cash:
                    return Constants.Workbench.VFX_GREEN;

                case PlayerRewardComponent.Gold:
                    return Constants.Workbench.VFX_ORANGE;

                case PlayerRewardComponent.SkillPoints:
                    return Constants.Workbench.VFX_GREEN;

                case PlayerRewardComponent.VipSubscripton:
                    return Constants.Workbench.VFX_SCARLET;

                case PlayerRewardComponent.Skills:
                    var skillData = GetSkill();
                    return GetSkillVfxColor(skillData);

                default:
                    return Constants.Workbench.VFX_GREEN;
            }
        }
    }

    /// <summary>
    /// Dark shade of the card background. Each non-skill component has a fixed product color,
    /// skills use their rarity hue, and unknown components fall back to the green product color.
    /// </summary>
    public Color BackgroudDarkColor
    {
        get
        {
            switch (RewardComponent)
            {
                case PlayerRewardComponent.Cash:
                    return Constants.Colors.PRODUCT_BLUE_DARK;
                case PlayerRewardComponent.Gold:
                    return Constants.Colors.PRODUCT_GREEN_DARK;
                case PlayerRewardComponent.SkillPoints:
                    return Constants.Colors.PRODUCT_BROWN_DARK;
                case PlayerRewardComponent.VipSubscripton:
                    return Constants.Colors.PRODUCT_ORANGE_DARK;

                case PlayerRewardComponent.Skills:
                    var skillData = GetSkill();
                    return GetSkillBackgroundColor(skillData, false);

                default:
                    return Constants.Colors.PRODUCT_GREEN_DARK;
            }
        }
    }

    /// <summary>
    /// Light counterpart of BackgroudDarkColor, with the same mapping from component to hue.
    /// </summary>
    public Color BackgroudLightColor
    {
        get
        {
            switch (RewardComponent)
            {
                case PlayerRewardComponent.Cash:
                    return Constants.Colors.PRODUCT_BLUE_LIGHT;

                case PlayerRewardComponent.Gold:
                    return Constants.Colors.PRODUCT_GREEN_LIGHT;

                case PlayerRewardComponent.SkillPoints:
                    return Constants.Colors.PRODUCT_BROWN_LIGHT;

                case PlayerRewardComponent.VipSubscripton:
                    return Constants.Colors.PRODUCT_ORANGE_LIGHT;

                case PlayerRewardComponent.Skills:
                    var skillData = GetSkill();
                    return GetSkillBackgroundColor(skillData, true);

                default:
                    return Constants.Colors.PRODUCT_GREEN_LIGHT;
            }
        }

    }
    #endregion

    #region Private methods
    /// <summary>
    /// Extracts the skill from this chest card.
    /// </summary>
    private SkillData GetSkill()
    {
        // Takes the first collection in reward.Skills and its first entry. An empty first
        // collection makes First throw, so only call this for a Skills component.
        var skillData = reward.Skills[0];
        var skill = skillData.First();
        return skill;
    }

    /// <summary>
    /// White, Yellow and Orange all map to orange, Purple to purple and Red to scarlet; unknown
    /// rarities also get orange.
    /// </summary>
    private Color GetSkillVfxColor(SkillData skillData)
    {
        SkillRarity rarity = cfg.GetSkillRarity(skillData.Name);
        switch (rarity)
        {
            case SkillRarity.White:
                return Constants.Workbench.VFX_ORANGE;

            case SkillRarity.Yellow:
                return Constants.Workbench.VFX_ORANGE;

            case SkillRarity.Orange:
                return Constants.Workbench.VFX_ORANGE;

            case SkillRarity.Purple:
                return Constants.Workbench.VFX_PURPLE;

            case SkillRarity.Red:
                return Constants.Workbench.VFX_SCARLET;

            default:
                return Constants.Workbench.VFX_ORANGE;
        }
    }

    /// <summary>
    /// Orange and Red glow Epic, Yellow and Purple glow Ordinary, and White or unknown rarities get
    /// none. This means an Orange skill glows Epic yet has no flash.
    /// </summary>
    private VFXType GetGlowType(SkillData skillData)
    {
        SkillRarity rarity = cfg.GetSkillRarity(skillData.Name);
        switch (rarity)
        {
            case SkillRarity.White:
                return VFXType.None;

            case SkillRarity.Yellow:
                return VFXType.Ordinary;

            case SkillRarity.Orange:
                return VFXType.Epic;

            case SkillRarity.Purple:
                return VFXType.Ordinary;

            case SkillRarity.Red:
                return VFXType.Epic;

            default:
                return VFXType.None;
        }
    }

    /// <summary>
    /// A flash appears only from Purple up: Purple gives Ordinary and Red gives Epic.
    /// </summary>
    private VFXType GetFlashType(SkillData skillData)
    {
        SkillRarity rarity = cfg.GetSkillRarity(skillData.Name);
        switch (rarity)
        {
            case SkillRarity.White:
            case SkillRarity.Yellow:
            case SkillRarity.Orange:
                return VFXType.None;

            case SkillRarity.Purple:
                return VFXType.Ordinary;

            case SkillRarity.Red:
                return VFXType.Epic;

            default:
                return VFXType.None;
        }
    }

    private bool HasBleachVFX(SkillData skillData)
    {
        SkillRarity rarity = cfg.GetSkillRarity(skillData.Name);
        switch (rarity)
        {
            case SkillRarity.White:
            case SkillRarity.Yellow:
            case SkillRarity.Orange:
                return false;

            case SkillRarity.Purple:
            case SkillRarity.Red:
                return true;

            default:
                return false;
        }
    }

    private bool HasTwistVFX(SkillData skillData)
    {
        SkillRarity rarity = cfg.GetSkillRarity(skillData.Name);
        switch (rarity)
        {
            case SkillRarity.White:
            case SkillRarity.Yellow:
            case SkillRarity.Orange:
            case SkillRarity.Purple:
                return false;

            case SkillRarity.Red:
                return true;

            default:
                return false;
        }

    }

    /// <summary>
    /// forLight picks the light or dark shade of the rarity's hue; White and unknown rarities both
    /// use green.
    /// </summary>
    private Color GetSkillBackgroundColor(SkillData skillData, bool forLight)
    {
        SkillRarity rarity = cfg.GetSkillRarity(skillData.Name);
        switch (rarity)
        {
            case SkillRarity.White:
                return forLight ? Constants.Colors.SKILL_GREEN_LIGHT : Constants.Colors.SKILL_GREEN_DARK;

            case SkillRarity.Yellow:
                return forLight ? Constants.Colors.SKILL_YELLOW_LIGHT : Constants.Colors.SKILL_YELLOW_DARK;

            case SkillRarity.Orange:
                return forLight ? Constants.Colors.SKILL_ORANGE_LIGHT : Constants.Colors.SKILL_ORANGE_DARK;

            case SkillRarity.Purple:
                return forLight ? Constants.Colors.SKILL_PURPLE_LIGHT : Constants.Colors.SKILL_PURPLE_DARK;

            case SkillRarity.Red:
                return forLight ? Constants.Colors.SKILL_SCARLET_LIGHT : Constants.Colors.SKILL_SCARLET_DARK;

            default:
                return forLight ? Constants.Colors.SKILL_GREEN_LIGHT : Constants.Colors.SKILL_GREEN_DARK;
        }
    }

    /// <summary>
    /// Count must be exactly 1, so an empty list throws, and so does a mixed reward such as gold
    /// plus a skill.
    /// </summary>
    private PlayerRewardComponent GetRewardComponent(PlayerReward reward)
    {
        var components = reward.GetComponents();
        if (components.Count != 1)
        {
            throw new ArgumentException("Chest card view cannot visualize reward with multiple or no components.");
        }

        return components[0];
    }
    #endregion
}
