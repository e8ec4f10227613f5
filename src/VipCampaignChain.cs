using System;
using System.Collections.Generic;
using System.Linq;
using Dranera.PocketTroopers;
using Dranera.PocketTroopers.Common;

/// <summary>
/// The VIP campaigns one after another: the player plays the current stage of the current
/// campaign, and collects the rewards of the completed stages.
/// </summary>
public sealed class VipCampaignChain : MissionBattleLauncher
{
    private readonly VipCampaignSummaryStorage storage;

    private readonly IVipCampaignComponent vipCampaignComponent;

    public VipCampaignChain(Game game, VipCampaignSummaryStorage storage, IVipCampaignComponent vipCampaignComponent)
        : base(game, vipCampaignComponent)
    {
        this.storage = storage;
        this.vipCampaignComponent = vipCampaignComponent;
        this.Campaigns = new List<VipCampaign>();
    }

    /// <summary>
    /// Gets a value indicating whether the VIP campaigns are open to the player.
    /// </summary>
    public bool IsInitialized { get; private set; }

    /// <summary>
    /// Gets the campaigns the player has reached.
    /// </summary>
    public IList<VipCampaign> Campaigns { get; private set; }

    /// <summary>
    /// Gets how many campaigns the chain has.
    /// </summary>
    public int Count { get; private set; }

    /// <summary>
    /// Gets the position of the campaign being played: the last one opened.
    /// </summary>
    public int CurrentCampaignIndex
    {
        get
        {
            for (int i = this.Campaigns.Count - 1; i > 0; i--)
            {
                if (this.Campaigns[i].IsActivated)
                {
                    return i;
                }
            }

            return 0;
        }
    }

    public VipCampaign CurrentCampaign
    {
        get { return this.Campaigns.Count > 0 ? this.Campaigns[this.CurrentCampaignIndex] : null; }
    }

    public VipCampaignStage CurrentStage
    {
        get
        {
            var campaign = this.CurrentCampaign;
            return campaign != null ? campaign.CurrentStage : null;
        }
    }

    /// <summary>
    /// Gets the count of completed stages whose reward is not collected yet.
    /// </summary>
    public int AvailableStageRewardsCount
    {
        get { return this.Campaigns.SelectMany(campaign => campaign.Stages).Count(stage => stage.CanRewardBeCollected); }
    }

    protected override BattleType BattleType
    {
        get { return BattleType.VipCampaign; }
    }

    public VipCampaign GetCampaignContainingStage(VipCampaignStage stage)
    {
        return this.Campaigns.FirstOrDefault(campaign => campaign.Stages.Contains(stage));
    }

    public void SelectMission(string missionId)
    {
        this.SelectedMissionId = missionId;
    }

    public override void InitiateBattle()
    {
        var operation = this.vipCampaignComponent.InitiateMission(this.GetSelectedMissionId("VIP campaign mission"));
        operation.Succeeded += this.InitiateOperation_Succeeded;
        operation.InitiateBattleError += this.OnInitiateBattleError;
        operation.Send();
    }

    public void UpdateData(VipCampaignProgressData vipCampaignProgressData)
    {
        this.IsInitialized = vipCampaignProgressData.IsInitialized;
        this.Campaigns = (vipCampaignProgressData.VipCampaigns ?? new List<VipCampaign>()).Where(campaign => campaign != null).ToList();
        this.Count = vipCampaignProgressData.Count;
    }
}
