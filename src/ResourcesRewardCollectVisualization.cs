/*
 * Plays one resource-collect effect per visualization setting, with the reward amount for that
 * setting's component: cash from virtual money, gold from real money, or skill points. It does
 * nothing when the FX system singleton converts to false.
 */
using System;
using System.Collections.Generic;
using Dranera.PocketTroopers.Common;

public sealed class ResourcesRewardCollectVisualization : LazyPersistentSingleton<ResourcesRewardCollectVisualization>
{
    private ResourcesCollectFXSystem ResourceCollectFXSystem
    {
        get { return Singleton<ResourcesCollectFXSystem>.Instance; }
    }

    public void VisualizeCollect(PlayerReward reward, IList<RewardComponentFxVisualizationSettings> visualizationSettings)
    {
        if (CanVisualize())
        {
            // There is one Play per setting, so two Cash settings play two effects, each with the
            // full cash amount. A zero amount still plays.
            for (int i = 0; i < visualizationSettings.Count; i++)
            {
                var rewardComponentVisualizationSettings = visualizationSettings[i];
                PlayerResourceType playerResourceType = rewardComponentVisualizationSettings.RewardComponent.ToPlayerResourceType();
                int resourceRewardValue = GetResourceRewardValue(reward, rewardComponentVisualizationSettings.RewardComponent);
                ResourceCollectFXSystem.Play(rewardComponentVisualizationSettings.FxStartPosition, playerResourceType, resourceRewardValue, rewardComponentVisualizationSettings.FxNormalizedDuration);
            }
        }
    }

    private int GetResourceRewardValue(PlayerReward reward, PlayerRewardComponent rewardComponent)
    {
        switch (rewardComponent)
        {
            case PlayerRewardComponent.Cash:
                return reward.Money.Virtual;
            case PlayerRewardComponent.Gold:
                return reward.Money.Real;
            case PlayerRewardComponent.SkillPoints:
                return reward.SkillPoints;
            default:
                // Any other component, such as Skills, throws here, so only Cash, Gold and
                // SkillPoints settings may be passed in.
                throw new ArgumentException(string.Format("Cannot convert reward component {0} to any resource type.", rewardComponent));
        }
    }

    private bool CanVisualize()
    {
        // Relies on the FX system type's implicit bool conversion.
        return ResourceCollectFXSystem;
    }
}
