/*
 * Splits a total battle reward into a primary part and the bonus part listed in its metadata. It
 * animates the primary part first, then, one frame after that animation finishes, the non-empty
 * bonuses in the assigned bonus slots. A single skip button moves through these stages: it first
 * finishes the primary animation, then the bonus animations, and only then raises Closed. The
 * flags isRewardEmpty and isTotalBonusRewardEmpty, set in Show, let the skip logic pass over
 * stages that have nothing to show.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Dranera.PocketTroopers.Common;
using Dranera.Unity;
using UnityEngine;

public sealed class BattleEndRewardView : MonoBehaviour
{
    [SerializeField]
    private RewardView rewardView;

    [SerializeField]
    private GameObject root;

    [SerializeField]
    private BonusRewardView[] bonusRewardViews;

    [SerializeField]
    private UITransparentEventButton skipViewButton;

    private PlayerReward totalReward;

    /// <summary>
    /// Both flags start true, so a skip click before any non-empty Show raises Closed at once.
    /// </summary>
    private bool isRewardEmpty = true;

    private bool isTotalBonusRewardEmpty = true;

    public event Action Closed;

    private void Awake()
    {
        skipViewButton.Click += SkipViewButton_Click;
        rewardView.ShowingFinished += RewardView_ShowingFinished;
    }

    public void Show(PlayerReward totalReward, IEnumerable<MissionType> newAvailableMissionTypes, IEnumerable<SoldierClass> newAvailableSoldierClass)
    {
        // A null reward is ignored entirely; an empty one is stored but leaves the flags unchanged
        // and shows nothing.
        if (totalReward == null)
        {
            return;
        }

        this.totalReward = totalReward;
        if (totalReward.IsEmpty())
        {
            return;
        }

        // Example: total money 150 with bonuses of 30 and 20 gives a bonus of 50 and primary money
        // of 100.
        var bonusReward = GetTotalBonusReward(totalReward);
        var primaryReward = SubtractBonusReward(totalReward, bonusReward);
        isRewardEmpty = primaryReward.IsEmpty();
        isTotalBonusRewardEmpty = bonusReward.IsEmpty();
        rewardView.Show(primaryReward, true, newAvailableMissionTypes, newAvailableSoldierClass);
    }

    public void Hide()
    {
        root.SetActive(false);
    }

    /// <summary>
    /// Numeric fields are subtracted and the VIP subscription id is copied as is. A total skill is
    /// kept only if no bonus skill matches it through IsSameSet, so any match drops it.
    /// </summary>
    private PlayerReward SubtractBonusReward(PlayerReward totalReward, PlayerReward bonusReward)
    {
        var primaryReward = new PlayerReward();
        primaryReward.GameRating = totalReward.GameRating - bonusReward.GameRating;
        primaryReward.Money = totalReward.Money - bonusReward.Money;
        primaryReward.SkillPoints = totalReward.SkillPoints - bonusReward.SkillPoints;
        primaryReward.VipSubscriptionId = totalReward.VipSubscriptionId;
        foreach (var skills in totalReward.Skills)
        {
            var isFound = false;
            foreach (var bonusSkill in bonusReward.Skills)
            {
                if (skills.IsSameSet(bonusSkill))
                {
                    isFound = true;
                    break;
                }
            }

            if (!isFound)
            {
                primaryReward.Skills.Add(skills);
            }
        }

        return primaryReward;
    }

    /// <summary>
    /// Sums every bonus amount through AddReward, empty ones included.
    /// </summary>
    private PlayerReward GetTotalBonusReward(PlayerReward reward)
    {
        var bonusReward = new PlayerReward();
        foreach (var rewardBonus in reward.Metadata.RewardBonuses)
        {
            bonusReward.AddReward(rewardBonus.BonusAmount);
        }

        return bonusReward;
    }

    private void StartBonusRewardsShowing()
    {
        if (isTotalBonusRewardEmpty)
        {
            return;
        }

        // Empty bonuses are filtered out so the shown bonuses fill the slots from index 0 with no
        // gaps.
        var notEmptyRewardBonuses = totalReward.Metadata.RewardBonuses.Where(item => !item.BonusAmount.IsEmpty()).ToArray();
        var viewsCount = GetViewsCount(notEmptyRewardBonuses);
        for (var i = 0; i < viewsCount; i++)
        {
            bonusRewardViews[i].Show(notEmptyRewardBonuses[i], true);
        }
    }

    /// <summary>
    /// Caps the count at the number of assigned views and logs a warning when it is exceeded. For
    /// example, 4 bonuses and 3 views show only the first 3.
    /// </summary>
    private int GetViewsCount(PlayerRewardBonus[] notEmptyRewardBonuses)
    {
        int viewsCount;
        if (notEmptyRewardBonuses.Length > bonusRewardViews.Length)
        {
            viewsCount = bonusRewardViews.Length;
            Logger.LogWarning("The count of BonusRewards more than the count of assigned views. Please, double check specified field in the Editor", "UI");
        }
        else
        {
            viewsCount = notEmptyRewardBonuses.Length;
        }

        return viewsCount;
    }

    private void FinishBonusRewardsShowing()
    {
        foreach (var bonusRewardView in bonusRewardViews)
        {
            bonusRewardView.FinishShowing();
        }
    }

    private bool IsAnimatingPrimaryReward()
    {
        return !isRewardEmpty && !rewardView.IsShowAnimationFinished;
    }

    private bool IsAnimatingBonusReward()
    {
        // Only the first bonus slot is checked, standing for all bonus animations, so at least one
        // slot must be assigned whenever a bonus exists.
        return !isTotalBonusRewardEmpty && !bonusRewardViews[0].IsShowAnimationFinished;
    }

    private void SkipViewButton_Click()
    {
        if (IsAnimatingPrimaryReward())
        {
            rewardView.FinishShowing();
        }
        else if (IsAnimatingBonusReward())
        {
            FinishBonusRewardsShowing();
        }
        else
        {
            OnClosed();
        }
    }

    private void RewardView_ShowingFinished()
    {
        // Bonus animations start one frame after the primary animation reports it has finished,
        // not in the same frame.
        LinearMultyAction.ExecuteSequence(
            new WaitFramesAction(this, 1),
            new FunctionalityAction(StartBonusRewardsShowing)
        );
    }

    private void OnClosed()
    {
        var handlers = Closed;
        if (handlers != null)
        {
            handlers();
        }
    }
}
