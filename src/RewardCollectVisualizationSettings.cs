/*
 * Wraps a caller-supplied list of per-component effect settings, kept by reference, and answers
 * lookups by reward component; one component may have several entries.
 */
using System.Collections.Generic;
using Dranera.PocketTroopers.Common;

public sealed class RewardCollectVisualizationSettings
{
    private readonly List<RewardComponentFxVisualizationSettings> visualizationSettings;

    public RewardCollectVisualizationSettings(List<RewardComponentFxVisualizationSettings> visualizationSettings)
    {
        this.visualizationSettings = visualizationSettings;
    }

    public bool HasVisualizationSettings(PlayerRewardComponent rewardComponent)
    {
        for (int i = 0; i < visualizationSettings.Count; i++)
        {
            var rewardComponentVisualizationSettings = visualizationSettings[i];
            if (rewardComponentVisualizationSettings.RewardComponent == rewardComponent)
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Results follow the order of the requested components, then list order. With [Gold@a, Cash@b,
    /// Gold@c] and a request for [Cash, Gold], the result is [Cash@b, Gold@a, Gold@c]. A component
    /// listed twice in the request is added twice.
    /// </summary>
    public IList<RewardComponentFxVisualizationSettings> GetVisualizationSettings(PlayerRewardComponent[] rewardComponents)
    {
        var result = new List<RewardComponentFxVisualizationSettings>(rewardComponents.Length);
        for (int i = 0; i < rewardComponents.Length; i++)
        {
            var rewardComponent = rewardComponents[i];
            if (HasVisualizationSettings(rewardComponent))
            {
                List<RewardComponentFxVisualizationSettings> rewardVisualizationSettings = visualizationSettings.FindAll(rewardComponentVisualizationSettings => rewardComponentVisualizationSettings.RewardComponent == rewardComponent);
                result.AddRange(rewardVisualizationSettings);
            }
        }

        return result;
    }

    public RewardComponentFxVisualizationSettings GetVisualizationSettings(PlayerRewardComponent rewardComponent)
    {
        // Returns the first entry for the component, or null if there is none.
        return visualizationSettings.Find(settings => settings.RewardComponent == rewardComponent);
    }
}
