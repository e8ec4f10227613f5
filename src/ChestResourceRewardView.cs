/*
 * Fills a chest card for a gold, cash or skill points reward. Setup picks the first positive
 * resource in the order gold, cash, skill points, then sets the description, a shop icon material
 * loaded by name and a localized title. It also records the component for the collect effect. Gold
 * is divided back by the player's revenue multiplier before display. While that multiplier is
 * active, the gold description adds the formatted multiplier between color tags. The collect
 * effect starts at the icon's position projected from the base camera into the main UI camera.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Dranera.PocketTroopers.Common;
using Dranera.PocketTroopers;

/// <summary>
/// Script responsible for visualization of resource rewards.
/// </summary>
public sealed class ChestResourceRewardView : ChestRewardView
{
    #region Inspector fields

    [Tooltip("Icon visualizing the reward.")]
    [SerializeField]
    private UITexture resourceIcon;

    [Tooltip("Label containing description of contents of the reward.")]
    [SerializeField]
    private UILabel descriptionLabel;
    #endregion

    #region Inner fields

    /// <summary>
    /// Written by Setup and read by CollectVisualizationSettings, so Setup must run before the
    /// collect settings are requested.
    /// </summary>
    private PlayerRewardComponent showingRewardComponent;
    #endregion

    #region Public properties

    /// <summary>
    /// Read from the player on every access, so it always reflects the current multiplier.
    /// </summary>
    private RevenueMultiplier RevenueMultiplier
    {
        get
        {
            return GameContext.Game.Player.RevenueMultiplier;
        }
    }

    public override RewardCollectVisualizationSettings CollectVisualizationSettings
    {
        get
        {
            var iconPosition = resourceIcon.transform.position;
            var projectedPoint = MilitaryBaseCameraManager.Instance.Camera.ProjectPointTo(MainUICamera.Instance.Camera, iconPosition);
            var fx = new RewardComponentFxVisualizationSettings(projectedPoint, showingRewardComponent, COLLECT_FX_NORMALIZED_DURATION);
            return new RewardCollectVisualizationSettings(new List<RewardComponentFxVisualizationSettings>{fx});
        }
    }
    #endregion

    #region Public methods

    public override void Setup(PlayerReward reward)
    {
        showingRewardComponent = GetRewardComponent(reward);
        var resourceType = showingRewardComponent.ToPlayerResourceType();
        var resourceAmount = GetResourceValue(reward);
        var product = resourceType.GetFlooredProductPicture(resourceAmount);
        descriptionLabel.text = GetRewardDescription(resourceAmount, showingRewardComponent);
        SetPicture(product);
        SetTitle(GetTitle(resourceType));
    }

    /// <summary>
    /// True when any listed component is a resource, even if other components are present too.
    /// </summary>
    public override bool CanShow(IList<PlayerRewardComponent> rewardComponents)
    {
        for (int i = 0; i < rewardComponents.Count; i++)
        {
            var component = rewardComponents[i];
            if (component == PlayerRewardComponent.Gold ||
                component == PlayerRewardComponent.Cash ||
                component == PlayerRewardComponent.SkillPoints)
            {
                return true;
            }
        }

        return false;
    }
    #endregion

    #region Private methods

    private void SetPicture(string pictureName)
    {
        IResourceHelper resourceHelper = new ResourcesHelper();
        // The path is built from the picture name. If the material fails to load or no icon is
        // assigned, the icon keeps its previous material.
        var material = resourceHelper.LoadMaterial("UI/ShopIcons/" + pictureName + "_mt");
        if (material != null && resourceIcon != null)
        {
            resourceIcon.material = material;
            resourceIcon.MakePixelPerfect();
        }
    }

    /// <summary>
    /// Gold wins over cash, and cash over skill points, when several are positive. Throws when none
    /// of the three is above zero.
    /// </summary>
    private PlayerRewardComponent GetRewardComponent(PlayerReward reward)
    {
        if (reward.Money.Real > 0)
        {
            return PlayerRewardComponent.Gold;
        }

        if (reward.Money.Virtual > 0)
        {
            return PlayerRewardComponent.Cash;
        }

        if (reward.SkillPoints > 0)
        {
            return PlayerRewardComponent.SkillPoints;
        }

        throw new ArgumentException(string.Format("View {0} cannot show reward, which does not contain any resource.", name));
    }

    /// <summary>
    /// Checks in the same order as GetRewardComponent, so the amount always belongs to the chosen
    /// component.
    /// </summary>
    private int GetResourceValue(PlayerReward reward)
    {
        if (reward.Money.Real > 0)
        {
            return RevenueMultiplier.DemultiplyGold(reward.Money.Real);
        }

        if (reward.Money.Virtual > 0)
        {
            return reward.Money.Virtual;
        }

        if (reward.SkillPoints > 0)
        {
            return reward.SkillPoints;
        }

        throw new ArgumentException(string.Format("View {0} cannot show reward, which does not contain any resource.", name));
    }

    private string GetRewardDescription(long resourceAmount, PlayerRewardComponent rewardType)
    {

        // Only gold under an active multiplier gets the bonus text; every other case is the
        // delimited amount prefixed with a plus sign.
        if (rewardType == PlayerRewardComponent.Gold && RevenueMultiplier.IsMultiply)
        {
            var amount = FormatNumberWithDelimiters.GetFormatedLongInteger(resourceAmount, ',', 3);
            const string format = "{0} coins";
            var translation = Loc.GetTranslation("ProductInfo", format);

            // The arguments are reordered by the format so that the multiplier text sits between
            // the two color tags, after the amount.
            var bonusInformation = string.Format("{0} {2}{1}{3}",
                amount,
                GameContext.Game.Player.RevenueMultiplier.FormatedGoldMultiplier,
                "[bf5fff]",
                "[ffffff]");
            return string.Format(translation, bonusInformation);
        }

        return string.Format("+{0}", FormatNumberWithDelimiters.GetFormatedLongInteger(resourceAmount, ',', 3));
    }

    private string GetTitle(PlayerResourceType resourceType)
    {
        switch (resourceType)
        {
            case PlayerResourceType.Cash:
                return Loc.GetTranslation("MilitaryBase", "ChestCardCashTitle");

            case PlayerResourceType.Gold:
                return Loc.GetTranslation("MilitaryBase", "ChestCardGoldTitle");

            case PlayerResourceType.SkillPoints:
                return Loc.GetTranslation("MilitaryBase", "ChestCardSkillPointsTitle");

            default:
                // Unknown resource types fall back to the gold title.
                return Loc.GetTranslation("MilitaryBase", "ChestCardGoldTitle");
        }
    }
    #endregion
}
