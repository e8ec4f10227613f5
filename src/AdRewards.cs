using System;
using System.Collections.Generic;
using Dranera.PocketTroopers;
using Dranera.PocketTroopers.Common;

/// <summary>
/// When each reward for watching an ad is available again, as the server reports it.
/// </summary>
public sealed class AdRewards
{
    private readonly Dictionary<AdRewardName, DateTime> nextAvailableTimes = new Dictionary<AdRewardName, DateTime>();

    /// <summary>
    /// Replaces the times with the server's.
    /// </summary>
    public void Store(IEnumerable<AdRewardData> adRewards)
    {
        this.nextAvailableTimes.Clear();
        if (adRewards == null)
        {
            return;
        }

        foreach (var adReward in adRewards)
        {
            this.nextAvailableTimes[adReward.Name] = adReward.NextAvailableAt;
        }
    }

    /// <summary>
    /// Tells whether the reward may be taken now; a reward the server did not report is not.
    /// </summary>
    public bool IsAdAvailable(AdRewardName adRewardName)
    {
        DateTime nextAvailableAt;
        return this.nextAvailableTimes.TryGetValue(adRewardName, out nextAvailableAt) && nextAvailableAt <= ServerTime.UtcNow;
    }
}
