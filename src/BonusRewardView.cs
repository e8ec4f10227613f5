/*
 * Shows one bonus reward. Show activates the hidden root, plays a sound and the root's Animation,
 * and picks an icon and a localized title from the bonus's runtime type. It then hands the bonus
 * amount to a nested RewardView, which runs the count animation. Completion is read through
 * IsShowAnimationFinished, and FinishShowing forwards a skip to that RewardView. The nested mapper
 * turns each bonus kind into an icon name, looking gold multipliers up in the purchase config.
 */
using System;
using UnityEngine;
using Dranera.PocketTroopers.Common;


public sealed class BonusRewardView : MonoBehaviour
{
    [SerializeField, Tooltip("View root game object which use for activate/deactivate view.")]
    GameObject viewRoot;
    [SerializeField, Tooltip("Icons root game object which use for instantiate new bonus icons.")]
    GameObject iconsRoot;
    [SerializeField, Tooltip("Icon template which use for creating new bonus icons.")]
    UISprite iconTemplate;
    [SerializeField, Tooltip("Title of view.")]
    UILabel titleLabel;
    [SerializeField, Tooltip("Reward view which use for showing base reward parameters.")]
    RewardView rewardView;

    /// <summary>
    /// Cached in Awake from viewRoot; Show calls Play on it, so viewRoot must carry an Animation
    /// component.
    /// </summary>
    Animation showingAnimation;

    public bool IsShowAnimationFinished
    {
        get { return rewardView.IsShowAnimationFinished; }
    }

    void Awake()
    {
        // Starts hidden so nothing is visible before Show; GetComponent still finds components on
        // an inactive object.
        viewRoot.SetActive(false);

        showingAnimation = viewRoot.GetComponent<Animation>();
    }

    public void Show(PlayerRewardBonus bonusReward, bool isAnimateShowing)
    {
        viewRoot.SetActive(true);

        PersistentGenericSingleton<AudioController>.Instance.PlayUISfx(AudioKeys.UISfx.ShowBonusReward);
        showingAnimation.Play();

        SetReward(bonusReward, isAnimateShowing);
    }

    public void FinishShowing()
    {
        // Skips forwarding when this view was never shown or has been deactivated, so a hidden
        // bonus view never forces the nested RewardView to its final state.
        if (viewRoot.activeInHierarchy)
        {
            rewardView.FinishShowing();
        }
    }

    void SetReward(PlayerRewardBonus bonusReward, bool isAnimateShowing)
    {
        // Icon and title come from the same runtime-type checks, in the order soldier class, gold
        // multiplier, player rank.
        string iconName = GetBonusIconName(bonusReward);
        SetBonusesIcons(iconName);

        titleLabel.text = GetBonusName(bonusReward);

        rewardView.Show(bonusReward.BonusAmount, isAnimateShowing);
    }

    string GetBonusIconName(PlayerRewardBonus bonusReward)
    {
        if (bonusReward is SoldierClassRewardBonus)
        {
            return RewardBonusToIconNameMapper.GetIconName((SoldierClassRewardBonus)bonusReward);
        }
        if (bonusReward is GoldMultiplierRewardBonus)
        {
            return RewardBonusToIconNameMapper.GetIconName((GoldMultiplierRewardBonus)bonusReward);
        }
        if (bonusReward is PlayerRankRewardBonus)
        {
            return RewardBonusToIconNameMapper.GetIconName((PlayerRankRewardBonus)bonusReward);
        }

        // Any other bonus type logs a warning in the UI channel and yields an empty name instead
        // of throwing.
        Logger.LogWarning(string.Format("Unknown type of BonusReward. Returning empty icon name. Type: {0}", bonusReward.GetType()), "UI");
        return String.Empty;
    }

    string GetBonusName(PlayerRewardBonus bonusReward)
    {
        if (bonusReward is SoldierClassRewardBonus)
        {
            return Loc.GetTranslation("Battle", "HeroBonusReward");
        }
        if (bonusReward is GoldMultiplierRewardBonus)
        {
            return Loc.GetTranslation("Battle", "MultiplierBonusReward");
        }
        if (bonusReward is PlayerRankRewardBonus)
        {
            return Loc.GetTranslation("Battle", "RankBonusReward");
        }

        Logger.LogWarning(string.Format("Unknown type of BonusReward. Returning empty icon name. Type: {0}", bonusReward.GetType()), "UI");
        return String.Empty;
    }

    void SetBonusesIcons(string iconName)
    {
        // A null sprite info adds nothing; otherwise a clone of the template is parented under
        // iconsRoot, given the sprite, resized to its native pixel size and activated, since the
        // template itself may be inactive.
        SpriteInfo spriteInfo = Singleton<SpriteManager>.Instance.GetSpriteInfo(iconName);
        if (spriteInfo != null)
        {
            var icon = NGUITools.AddChild(iconsRoot, iconTemplate.gameObject);
            var iconSprite = icon.GetComponent<UISprite>();
            iconSprite.SetSpriteInfo(spriteInfo);
            iconSprite.MakePixelPerfect();
            iconSprite.gameObject.SetActive(true);
        }
    }

    static class RewardBonusToIconNameMapper
    {
        public static string GetIconName(SoldierClassRewardBonus rewardBonus)
        {
            return rewardBonus.SoldierClass.GetIconName();
        }

        public static string GetIconName(PlayerRankRewardBonus rewardBonus)
        {
            return rewardBonus.PlayerRank.ToString();
        }

        public static string GetIconName(GoldMultiplierRewardBonus rewardBonus)
        {
            var gameConfig = new GameConfigProvider();
            var purchasesIds = gameConfig.GetPurchasesIds();
            foreach (var id in purchasesIds)
            {
                if (gameConfig.IsPurchaseExists(id))
                {
                    var purchase = gameConfig.GetPurchase(id);
                    // Mathf.Epsilon is the smallest positive float, so this is effectively exact
                    // equality: a multiplier of 2 matches only a purchase whose content is 2, and
                    // the first existing match in the order GetPurchasesIds returns wins.
                    if (Math.Abs(purchase.GoldMultiplierContent - rewardBonus.GoldMultiplier) < Mathf.Epsilon)
                    {
                        return ProductIdToProductIconNameMapper.GetMultiplierIconName(id);
                    }
                }
            }

            return String.Empty;
        }
    }
}
