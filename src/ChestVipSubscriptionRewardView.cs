/*
 * Fills a chest card for a VIP subscription reward. Setup looks up the subscription's configured
 * duration and shows it as text, prefixed with a plus sign while the player's VIP is already
 * active. The collect effect starts at a pivot transform set in the Inspector.
 */
using System.Collections.Generic;
using Dranera.PocketTroopers.Common;
using UnityEngine;
using Dranera.PocketTroopers;

/// <summary>
/// Script responsible for visualization of VIP Subscription rewards.
/// </summary>
public sealed class ChestVipSubscriptionRewardView : ChestRewardView
{
    #region Inspector fields
    [Tooltip("Label containing description of contents of the reward.")]
    [SerializeField]
    private UILabel descriptionLabel;

    [Tooltip("Pivot for the collect FX of the VIP.")]
    [SerializeField]
    private Transform collectFxPivot;

    #endregion
    #region Public properties

    public override RewardCollectVisualizationSettings CollectVisualizationSettings
    {
        get
        {
            // Uses the pivot's world position directly, with no camera projection, unlike the
            // resource and skill views.
            var fx = new RewardComponentFxVisualizationSettings(collectFxPivot.position, PlayerRewardComponent.VipSubscripton, COLLECT_FX_NORMALIZED_DURATION);
            return new RewardCollectVisualizationSettings(new List<RewardComponentFxVisualizationSettings>{ fx });
        }
    }
    #endregion

    #region Public methods

    public override void Setup(PlayerReward reward)
    {
        SetDescription(reward.VipSubscriptionId);
    }

    /// <summary>
    /// True when VipSubscripton appears anywhere in the list.
    /// </summary>
    public override bool CanShow(IList<PlayerRewardComponent> rewardComponents)
    {
        for (int i = 0; i < rewardComponents.Count; i++)
        {
            var component = rewardComponents[i];
            if (component == PlayerRewardComponent.VipSubscripton)
            {
                return true;
            }
        }

        return false;
    }

    #endregion

    #region Private methods

    private void SetDescription(string vipSubscriptionId)
    {
        descriptionLabel.text = GetDescription(vipSubscriptionId);
    }

    private string GetDescription(string vipSubscriptionId)
    {
        var cfg = new GameConfigProvider();
        var timeSpan = cfg.GetVipSudscriptionDuration(vipSubscriptionId);
        string translation = timeSpan.ToLongSingleTimeComponentString();

        // Checked when Setup runs, so the plus sign reflects the player's VIP state at setup, not
        // when the card is later shown.
        if (GameContext.Game.Player.VipSubscription.IsActive)
        {
            return "+" + translation;
        }

        return translation;
    }
    #endregion
}
