/*
 * Turns a player reward into three collect steps, handed to LinearMultyAction.ExecuteSequence in a
 * fixed order: resource effects, skill effects, then VIP subscription handling. Each step is an
 * ExecutingAction and becomes ExecutingAction.Empty when its settings or reward part are missing,
 * so the array always has three entries. The VIP step is itself a nested sequence of its optional
 * collect effect, an optional progress-HUD wait when resources or skills were also rewarded, and
 * the VIP environment visualization. Some singleton instances are read when the sequence is built
 * and others when a step runs, depending on whether a method group or a lambda is used.
 */
using System;
using System.Collections.Generic;
using Dranera.PocketTroopers.Common;
using Dranera.Unity;

public sealed class RewardCollectVisualization : LazyPersistentSingleton<RewardCollectVisualization>
{
    public void VisualizeCollect(PlayerReward reward, RewardCollectVisualizationSettings visualizationSettings)
    {
        // Only the settings are checked for null; the reward is used as given.
        AssertUtils.NotNull(visualizationSettings, "visualizationSettings");

        ExecutingAction[] actions = 
        { 
            GetResourcesCollectAction(reward, visualizationSettings), 
            GetSkillsCollectAction(reward, visualizationSettings),
            GetVipSubscriptionCollectAction(reward, visualizationSettings)
        };

        LinearMultyAction.ExecuteSequence(actions);
    }

    private ExecutingAction GetResourcesCollectAction(PlayerReward reward, RewardCollectVisualizationSettings visualizationSettings)
    {
        // A step is created whenever settings for these components exist, whatever the reward's
        // amounts, so zero-valued resources still get effects.
        IList<RewardComponentFxVisualizationSettings> resourceRewardVisualizationSettings = visualizationSettings.GetVisualizationSettings(new[] 
        {
            PlayerRewardComponent.Cash,
            PlayerRewardComponent.Gold,
            PlayerRewardComponent.SkillPoints
        });

        if (resourceRewardVisualizationSettings.Count > 0)
        {
            // The lambda captures the reward reference, so the amounts are read when the step
            // runs, not now.
            Action visualizeResourcesAction = () => VisualizeResourcesCollect(reward, resourceRewardVisualizationSettings);
            return new FunctionalityAction(visualizeResourcesAction);
        }

        return ExecutingAction.Empty;
    }

    private ExecutingAction GetSkillsCollectAction(PlayerReward reward, RewardCollectVisualizationSettings visualizationSettings)
    {
        if (visualizationSettings.HasVisualizationSettings(PlayerRewardComponent.Skills))
        {
            IList<RewardComponentFxVisualizationSettings> skillsRewardVisualizationSettings = visualizationSettings.GetVisualizationSettings(new[] { PlayerRewardComponent.Skills });
            Action visualizeSkillRewardAction = () => VisualizeSkillsCollect(reward, skillsRewardVisualizationSettings);
            return new FunctionalityAction(visualizeSkillRewardAction);
        }

        return ExecutingAction.Empty;
    }

    private ExecutingAction GetAwaitingAction(PlayerReward reward)
    {
        const float DELAY_BEFORE_VIP_VISUALIZATION = 1.3f;

        // The wait applies only if something else was also visualized, so a VIP-only reward skips
        // the HUD delay.
        bool hasResourcesRewards = reward.Money != Money.Zero || reward.SkillPoints > 0;
        bool hasSkillsRewards = reward.Skills.Count > 0;

        // The only caller reaches here after its IsNullOrEmpty check, so this is true whenever it
        // is evaluated.
        bool hasVipSubscriptionRewards = reward.VipSubscriptionId != null;

        if (hasVipSubscriptionRewards)
        {
            if (hasResourcesRewards || hasSkillsRewards)
            {
                ExecutingAction[] awaitingActions =
                {
                    new FunctionalityAction(() => PersistentGenericSingleton<ProgressHUD>.Instance.Show(2.6f)),
                    new WaitForSecondsAction(this, DELAY_BEFORE_VIP_VISUALIZATION),
                    new FunctionalityAction(PersistentGenericSingleton<ProgressHUD>.Instance.Hide)
                };

                return new LinearMultyAction(awaitingActions);
            }
        }

        return ExecutingAction.Empty;
    }
    private ExecutingAction GetVipSubscriptionCollectAction(PlayerReward reward, RewardCollectVisualizationSettings visualizationSettings)
    {
        bool hasVipSubscriptionRewards = string.IsNullOrEmpty(reward.VipSubscriptionId) == false;
        if (hasVipSubscriptionRewards == false)
        {
            return ExecutingAction.Empty;
        }

        ExecutingAction fxAction = GetVipCollectFxAction(visualizationSettings);
        ExecutingAction awaitingAction = GetAwaitingAction(reward);
        // A method group reads Instance when the delegate is created, so the VIP visualization
        // singleton is reached while the sequence is being built.
        FunctionalityAction vipCollectVisualizationAction = new FunctionalityAction(LazyPersistentSingleton<VipSubscriptionRewardCollectVisualization>.Instance.VisualizeCollect);

        return new LinearMultyAction(new[] { fxAction, awaitingAction, vipCollectVisualizationAction });
    }

    private void VisualizeResourcesCollect(PlayerReward reward, IList<RewardComponentFxVisualizationSettings> visualizationSettings)
    {
        LazyPersistentSingleton<ResourcesRewardCollectVisualization>.Instance.VisualizeCollect(reward, visualizationSettings);
    }

    private void VisualizeSkillsCollect(PlayerReward reward, IList<RewardComponentFxVisualizationSettings> skillsCollectVisualizationSettings)
    {
        // The skills are unwrapped from the reward before being passed on.
        LazyPersistentSingleton<SkillsRewardCollectVisualization>.Instance.VisualizeCollect(reward.GetUnwrappedSkills(), skillsCollectVisualizationSettings);
    }

    private static ExecutingAction GetVipCollectFxAction(RewardCollectVisualizationSettings visualizationSettings)
    {
        if (visualizationSettings.HasVisualizationSettings(PlayerRewardComponent.VipSubscripton))
        {
            // Only the first VipSubscripton entry is used.
            RewardComponentFxVisualizationSettings vipCollectVisualizationSettings = visualizationSettings.GetVisualizationSettings(PlayerRewardComponent.VipSubscripton);
            // This lambda reads the singleton when the step runs.
            return new FunctionalityAction(() => LazyPersistentSingleton<VipSubscriptionRewardCollectVisualization>.Instance.ShowCollectFx(vipCollectVisualizationSettings));
        }

        return ExecutingAction.Empty;
    }
}
