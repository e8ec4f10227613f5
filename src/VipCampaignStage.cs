using System;
using System.Collections.Generic;
using System.Linq;
using Dranera.PocketTroopers;
using Dranera.PocketTroopers.Common;

/// <summary>
/// A stage of a VIP campaign: a few missions that open together; winning them all completes the
/// stage, whose reward the player then collects.
/// </summary>
public sealed class VipCampaignStage
{
    public VipCampaignStage(
        string id,
        string vipCampaignId,
        IList<VipCampaignMission> missions,
        PlayerReward reward,
        bool isRewardCollected,
        DateTime? completedAt,
        int missionsCount)
    {
        this.Id = id;
        this.VipCampaignId = vipCampaignId;
        this.Missions = missions ?? new List<VipCampaignMission>();
        this.IsRewardCollected = isRewardCollected;
        this.CompletedAt = completedAt;
        this.MissionsCount = missionsCount;
        this.StageReward = new VipCampaignStageReward(reward, new GameConfigProvider().GetVipCampaignRewardType(vipCampaignId, id));
    }

    /// <summary>
    /// Occurs when the stage reward is collected, with the reward.
    /// </summary>
    public event Action<PlayerReward> RewardCollected;

    /// <summary>
    /// Occurs when the stage reward can't be collected.
    /// </summary>
    public event Action RewardCollectFailed;

    public string Id { get; private set; }

    public string VipCampaignId { get; private set; }

    /// <summary>
    /// Gets the missions of the stage that are open (none before the stage opens).
    /// </summary>
    public IList<VipCampaignMission> Missions { get; private set; }

    /// <summary>
    /// Gets the count of missions the stage has.
    /// </summary>
    public int MissionsCount { get; private set; }

    public VipCampaignStageReward StageReward { get; private set; }

    public bool IsRewardCollected { get; private set; }

    /// <summary>
    /// Gets when the last mission of the stage was won, or null.
    /// </summary>
    public DateTime? CompletedAt { get; private set; }

    /// <summary>
    /// Gets a value indicating whether the stage is open.
    /// </summary>
    public bool IsActivated
    {
        get { return this.Missions.Count > 0; }
    }

    /// <summary>
    /// Gets a value indicating whether every mission of the stage is won.
    /// </summary>
    public bool IsCompleted
    {
        get { return this.CompletedAt.HasValue || (this.IsActivated && this.Missions.All(mission => mission != null && mission.IsCompleted)); }
    }

    public bool CanRewardBeCollected
    {
        get { return this.IsCompleted && !this.IsRewardCollected; }
    }

    public VipCampaignMission GetMission(string missionId)
    {
        return this.Missions.FirstOrDefault(mission => mission != null && mission.Id == missionId);
    }

    /// <summary>
    /// Collects the stage reward from the server.
    /// </summary>
    public void CollectReward()
    {
        if (!this.CanRewardBeCollected)
        {
            this.OnRewardCollectFailed();
            return;
        }

        var vipCampaignComponent = GameContext.Game.ComponentContainer.GetComponent<IVipCampaignComponent>();
        var operation = vipCampaignComponent.CollectStageReward(this.VipCampaignId, this.Id);
        operation.Succeeded += this.CollectOperation_Succeeded;
        operation.Send();
    }

    private void CollectOperation_Succeeded(CollectRewardOperationEventArgs e)
    {
        var player = GameContext.Game.Player;
        this.IsRewardCollected = true;

        player.Resources.SetResources(e.Money, e.SkillPoints);
        player.Army.Arsenal.UpdateData(e.Arsenal, false);
        player.Army.SkillTemporaryStorage.UpdateCollection(e.SkillTemporaryItems);
        if (e.VipSubscription != null)
        {
            player.SetAndUpdateVipSubscriptionFromReward(e.VipSubscription);
        }

        var reward = e.Rewards != null ? e.Rewards.FirstOrDefault() : null;
        var handler = this.RewardCollected;
        if (handler != null)
        {
            handler(reward ?? this.StageReward.Reward);
        }
    }

    private void OnRewardCollectFailed()
    {
        var handler = this.RewardCollectFailed;
        if (handler != null)
        {
            handler();
        }
    }
}
