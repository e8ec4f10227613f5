/*
 * Shows a PlayerReward: four counters (game rating, gold, cash, skill points), skill icons, a VIP
 * subscription item and newly available mission types and soldier classes, with the panel fading
 * in. With animation, counters start at zero and count up one at a time through a queue. Each
 * counter's ValueAnimationFinished starts the next, and ShowingFinished plus
 * IsShowAnimationFinished mark the end. FinishShowing jumps to final values. The last reward is
 * kept so collect effects can later be placed at the counters.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Dranera.PocketTroopers.Common;
using Dranera.PocketTroopers.ShopSystem.Information;
using UnityEngine;

public sealed class RewardView : MonoBehaviour
{
    /// <summary>
    /// Pairs a counter type with the value it should reach; queued by StartRewardAnimation and
    /// consumed by AnimateNextRewardValue.
    /// </summary>
    class AnimatingNumericRewardItemView
    {
        public AnimatingNumericRewardItemView(NumericRewardItemViewType rewardItemViewType, int targetValue)
        {
            RewardItemViewType = rewardItemViewType;
            ValueAnimateTo = targetValue;
        }

        public int ValueAnimateTo { get; private set; }

        public NumericRewardItemViewType RewardItemViewType { get; private set; }
    }

    private const float APPEARANCE_TIME = 0.5f;

    [SerializeField] private GameObject root = null;
    /// <summary>
    /// Must contain one view for each of the four counter types, since lookup by type throws when
    /// one is missing.
    /// </summary>
    [SerializeField] private NumericRewardItemView[] numericRewardViews = null;
    [SerializeField] private VipSubscriptionRewardView vipSubscriptionRewardView = null;
    [SerializeField] private SkillsRewardView skillsRewardView = null;
    [SerializeField] private NewSoldierClassesView newSoldierClassesView = null;
    [SerializeField] private NewMissionTypesView newMissionTypesView;
    [SerializeField] private UIWidget widget = null;

    private PlayerReward reward;
    /// <summary>
    /// Pending counters for the current animated show, rebuilt on each animated Show.
    /// </summary>
    private Queue<AnimatingNumericRewardItemView> viewsToAnimate;
    private IEnumerable<MissionType> newAvailableMissionTypes;
    private IEnumerable<SoldierClass> newAvailableSoldierClasses;

    public event Action ShowingFinished;

    public bool IsShowAnimationFinished { get; private set; }

    void Awake()
    {
        foreach (var rewardView in numericRewardViews)
        {
            // Every counter reports to the same handler; the queue decides which counter goes
            // next, so only one counts at a time.
            rewardView.ValueAnimationFinished += RewardItem_ValueAnimationFinished;
        }
    }

    public void Show(PlayerReward reward, bool isAnimatedShowing)
    {
        Show(reward, isAnimatedShowing, Enumerable.Empty<MissionType>(), Enumerable.Empty<SoldierClass>());
    }

    public void Show(PlayerReward reward, bool isAnimatedShowing, IEnumerable<MissionType> newAvailableMissionTypes, IEnumerable<SoldierClass> newAvailableSoldierClasses)
    {
        // SetReward runs first so that, when animating, every counter already shows zero, and is
        // therefore hidden, before the queue starts.
        SetReward(reward, isAnimatedShowing, newAvailableMissionTypes, newAvailableSoldierClasses);

        if (isAnimatedShowing)
        {
            StartRewardAnimation(reward);
        }
    }

    public void FinishShowing()
    {
        // Does nothing until Show has stored a reward.
        if (reward != null)
        {
            // Re-showing without animation writes final values. The immediate path stops a
            // counter's running coroutine, and a zero counter is deactivated, which also stops its
            // coroutines, so no further finish event advances the queue.
            SetReward(reward, false, newAvailableMissionTypes, newAvailableSoldierClasses);
            IsShowAnimationFinished = true;
            OnFinishShowing();
        }
    }

    public RewardCollectVisualizationSettings GetRewardCollectVisualizationSettings()
    {
        var rewardComponentSettings = new List<RewardComponentFxVisualizationSettings>(4);
        // Requires a prior Show, since reward is read directly. Each present component adds an
        // effect anchored at its view's world position; capacity 4 covers the four optional
        // components before skills are appended.
        if (reward.HasComponent(PlayerRewardComponent.Gold))
        {
            Vector3 rewardItemViewPivot = GetNumericRewardItemViewPivot(NumericRewardItemViewType.Gold);
            var guiParticlesSettings = new RewardComponentFxVisualizationSettings(rewardItemViewPivot, PlayerRewardComponent.Gold);
            rewardComponentSettings.Add(guiParticlesSettings);
        }
        if (reward.HasComponent(PlayerRewardComponent.Cash))
        {
            Vector3 rewardItemViewPivot = GetNumericRewardItemViewPivot(NumericRewardItemViewType.Cash);
            var guiParticlesSettings = new RewardComponentFxVisualizationSettings(rewardItemViewPivot, PlayerRewardComponent.Cash);
            rewardComponentSettings.Add(guiParticlesSettings);
        }
        if (reward.HasComponent(PlayerRewardComponent.SkillPoints))
        {
            Vector3 rewardItemViewPivot = GetNumericRewardItemViewPivot(NumericRewardItemViewType.SkillPoints);
            var guiParticlesSettings = new RewardComponentFxVisualizationSettings(rewardItemViewPivot, PlayerRewardComponent.SkillPoints);
            rewardComponentSettings.Add(guiParticlesSettings);
        }
        if (reward.HasComponent(PlayerRewardComponent.VipSubscripton))
        {
            var guiParticlesSettings = new RewardComponentFxVisualizationSettings(vipSubscriptionRewardView.transform.position, PlayerRewardComponent.VipSubscripton);
            rewardComponentSettings.Add(guiParticlesSettings);
        }
        rewardComponentSettings.AddRange(GetSkillsCollectVisualizationSettings());

        var visualizationSettings = new RewardCollectVisualizationSettings(rewardComponentSettings);
        return visualizationSettings;
    }

    public SkillCollectVisualizationSettings[] GetSkillsCollectVisualizationSettings()
    {
        var skillsViews = skillsRewardView.GetSkillsViews();
        var settings = new SkillCollectVisualizationSettings[skillsViews.Length];
        for (int i = 0; i < skillsViews.Length; i++)
        {
            // One entry per skill view currently built by SkillsRewardView, placed at that view's
            // world position.
            settings[i] = new SkillCollectVisualizationSettings(skillsViews[i], skillsViews[i].transform.position);
        }
        return settings;
    }

    #region Private Methods

    private void SetReward(PlayerReward reward, bool isAnimatedShowing, IEnumerable<MissionType> newAvailableMissionTypes, IEnumerable<SoldierClass> newAvailableSoldierClasses)
    {
        this.reward = reward;
        this.newAvailableMissionTypes = newAvailableMissionTypes;
        this.newAvailableSoldierClasses = newAvailableSoldierClasses;
        bool isEmptyReward = reward.IsEmpty();
        // An empty reward hides the root and skips filling the child views, so they keep their
        // previous content.
        root.SetActive(!isEmptyReward);
        if (!isEmptyReward)
            ShowRewards(APPEARANCE_TIME, isAnimatedShowing);
    }

    private Vector3 GetNumericRewardItemViewPivot(NumericRewardItemViewType type)
    {
        NumericRewardItemView numericRewardItemView = GetNumericRewardItemView(type);
        return numericRewardItemView.transform.position;
    }

    private NumericRewardItemView GetNumericRewardItemView(NumericRewardItemViewType rewardItemViewType)
    {
        for (int i = 0; i < numericRewardViews.Length; i++)
        {
            NumericRewardItemView numericRewardItemView = numericRewardViews[i];
            if (numericRewardItemView.Type == rewardItemViewType)
            {
                return numericRewardItemView;
            }
        }

        throw new ArgumentException(string.Format("There is no reward item view with type {0}", rewardItemViewType));
    }

    private void ShowRewards(float appearanceTime, bool isAnimatedShow)
    {
        // Animated shows pass 0, which hides each counter until its turn. For example, gold 50
        // stays hidden while the rating counts, then counts from 0 to 50.
        SetNumericRewardValue(NumericRewardItemViewType.GameRating, isAnimatedShow ? 0 : reward.GameRating);
        SetNumericRewardValue(NumericRewardItemViewType.SkillPoints, isAnimatedShow ? 0 : reward.SkillPoints);
        SetNumericRewardValue(NumericRewardItemViewType.Gold, isAnimatedShow ? 0 : reward.Money.Real);
        SetNumericRewardValue(NumericRewardItemViewType.Cash, isAnimatedShow ? 0 : reward.Money.Virtual);

        FadeIn(appearanceTime);

        skillsRewardView.Show(reward.Skills);
        vipSubscriptionRewardView.SetVipSubscriptionReward(reward.VipSubscriptionId);

        ShowNewAvailableMissionTypes();
        ShowNewAvailableSoldierClasses();
    }

    private void ShowNewAvailableSoldierClasses()
    {
        newSoldierClassesView.Show(newAvailableSoldierClasses);
    }

    private void ShowNewAvailableMissionTypes()
    {
        newMissionTypesView.Show(newAvailableMissionTypes);
    }

    private void FadeIn(float appearanceTime)
    {
        widget.alpha = 0f;
        // Alpha is reset to 0 first, so every show fades in over APPEARANCE_TIME (0.5 s), even if
        // the widget was already visible.
        TweenAlpha.Begin(widget.gameObject, appearanceTime, 1f);
    }

    private void StartRewardAnimation(PlayerReward reward)
    {
        bool isEmptyReward = reward.IsEmpty();
        if (!isEmptyReward)
        {
            IsShowAnimationFinished = false;
            // Animation order is rating, gold, cash, skill points, which differs from the order
            // ShowRewards sets them. Zero counters pass almost instantly because they raise their
            // finish event at once.
            viewsToAnimate = new Queue<AnimatingNumericRewardItemView>();
            viewsToAnimate.Enqueue(new AnimatingNumericRewardItemView(NumericRewardItemViewType.GameRating, reward.GameRating));
            viewsToAnimate.Enqueue(new AnimatingNumericRewardItemView(NumericRewardItemViewType.Gold, reward.Money.Real));
            viewsToAnimate.Enqueue(new AnimatingNumericRewardItemView(NumericRewardItemViewType.Cash, reward.Money.Virtual));
            viewsToAnimate.Enqueue(new AnimatingNumericRewardItemView(NumericRewardItemViewType.SkillPoints, reward.SkillPoints));
            AnimateNextRewardValue();
        }
        else
        {
            // An empty reward finishes immediately so listeners are not left waiting.
            IsShowAnimationFinished = true;
            OnFinishShowing();
        }
    }

    private void SetNumericRewardValue(NumericRewardItemViewType rewardItemType, int value)
    {
        NumericRewardItemView rewardView = GetNumericRewardItemView(rewardItemType);
        rewardView.SetRewardValue(value);
    }

    private void AnimateNextRewardValue()
    {

        // Called once to start the chain and again from each counter's finish event; an empty
        // queue is where the chain itself reports completion.
        if (viewsToAnimate.Count > 0)
        {

            var animatingView = viewsToAnimate.Dequeue();
            var rewardView = GetNumericRewardItemView(animatingView.RewardItemViewType);
            rewardView.SetRewardValue(animatingView.ValueAnimateTo, isAnimated: true);
        }
        else
        {
            IsShowAnimationFinished = true;
            OnFinishShowing();
        }
    }

    #endregion

    #region Event Handlers

    private void RewardItem_ValueAnimationFinished()
    {
        AnimateNextRewardValue();
    }

    private void OnFinishShowing()
    {
        if (ShowingFinished != null)
        {
            ShowingFinished();
        }
    }

    #endregion
}
