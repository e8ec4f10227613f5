using System;
using System.Collections.Generic;
using System.Linq;
using Dranera.PocketTroopers;
using Dranera.PocketTroopers.Common;

/// <summary>
/// A VIP campaign: stages that open one a day. A player who completes each stage within a day of
/// the previous one gets a bonus VIP subscription with the last stage's reward.
/// </summary>
public sealed class VipCampaign
{
    /// <summary>
    /// How long after the previous stage's completion a stage must be completed for the bonus: a
    /// day until it opens and a day to win it.
    /// </summary>
    private static readonly TimeSpan StageCompletionTime = TimeSpan.FromDays(2);

    public VipCampaign(string id, IList<VipCampaignStage> stages, string bonusVipSubscriptionId)
    {
        this.Id = id;
        this.Stages = (stages ?? new List<VipCampaignStage>()).Where(stage => stage != null).ToList();
        this.BonusVipSubscriptionId = bonusVipSubscriptionId;
        foreach (var stage in this.Stages)
        {
            stage.RewardCollected += this.Stage_RewardCollected;
        }
    }

    /// <summary>
    /// Occurs when the reward of a stage is collected.
    /// </summary>
    public event Action StageRewardCollected;

    public string Id { get; private set; }

    /// <summary>
    /// Gets the shown name of the campaign.
    /// </summary>
    public string Name
    {
        get { return Loc.GetTranslation("VipCampaign", this.Id); }
    }

    public IList<VipCampaignStage> Stages { get; private set; }

    public int StagesCount
    {
        get { return this.Stages.Count; }
    }

    /// <summary>
    /// Gets the id of the VIP subscription given as the bonus.
    /// </summary>
    public string BonusVipSubscriptionId { get; private set; }

    /// <summary>
    /// Gets the fewest days the campaign takes: one for each stage.
    /// </summary>
    public int MinCampaignDurationDays
    {
        get { return this.Stages.Count; }
    }

    public int CompletedStagesCount
    {
        get { return this.Stages.Count(stage => stage.IsCompleted); }
    }

    /// <summary>
    /// Gets a value indicating whether the first stage is open.
    /// </summary>
    public bool IsActivated
    {
        get { return this.Stages.Any(stage => stage.IsActivated); }
    }

    /// <summary>
    /// Gets the stage being played: the first one not completed, else the last one.
    /// </summary>
    public VipCampaignStage CurrentStage
    {
        get { return this.Stages.FirstOrDefault(stage => !stage.IsCompleted) ?? this.LastStage; }
    }

    public VipCampaignStage LastStage
    {
        get { return this.Stages.LastOrDefault(); }
    }

    /// <summary>
    /// Gets a value indicating whether the bonus was given (with the last stage's reward).
    /// </summary>
    public bool IsBonusRewardCollected
    {
        get { return this.LastStage != null && this.LastStage.IsRewardCollected && this.GetFirstStageLateToComplete() == null; }
    }

    /// <summary>
    /// Gets a value indicating whether the bonus can still be won.
    /// </summary>
    public bool IsBonusRewardAvailable
    {
        get { return !this.IsBonusRewardCollected && this.GetFirstStageLateToComplete() == null; }
    }

    /// <summary>
    /// Gets the time left to complete the current stage for the bonus.
    /// </summary>
    public ITimer BonusRewardAvailableCountdown
    {
        get
        {
            var remainingTime = TimeSpan.Zero;
            var deadline = this.GetDeadline(this.Stages.IndexOf(this.CurrentStage));
            if (deadline.HasValue && deadline.Value > ServerTime.UtcNow)
            {
                remainingTime = deadline.Value - ServerTime.UtcNow;
            }

            var timer = new QuickTimer();
            timer.Start(ServerTime.GetClientRemainingTime(remainingTime));
            return new CountdownTimer(timer, TimeSpan.Zero);
        }
    }

    /// <summary>
    /// Gets the first stage completed too late for the bonus, or not completed in time, or null.
    /// </summary>
    public VipCampaignStage GetFirstStageLateToComplete()
    {
        for (int i = 1; i < this.Stages.Count; i++)
        {
            var deadline = this.GetDeadline(i);
            if (!deadline.HasValue)
            {
                return null;
            }

            var stage = this.Stages[i];
            var completedAt = stage.CompletedAt ?? ServerTime.UtcNow;
            if (stage.IsCompleted && !stage.CompletedAt.HasValue)
            {
                continue;
            }

            if (completedAt > deadline.Value)
            {
                return stage;
            }
        }

        return null;
    }

    /// <summary>
    /// Gets when the stage at a position must be completed for the bonus; the first stage has no
    /// deadline, and a stage after one not completed has none yet.
    /// </summary>
    private DateTime? GetDeadline(int stageIndex)
    {
        if (stageIndex <= 0 || stageIndex >= this.Stages.Count)
        {
            return null;
        }

        var previousCompletedAt = this.Stages[stageIndex - 1].CompletedAt;
        return previousCompletedAt.HasValue ? previousCompletedAt.Value + StageCompletionTime : (DateTime?)null;
    }

    private void Stage_RewardCollected(PlayerReward reward)
    {
        var handler = this.StageRewardCollected;
        if (handler != null)
        {
            handler();
        }
    }
}
