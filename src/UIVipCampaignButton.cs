/*
 * VIP campaign chain button. Outside coming-soon mode, Setup reads the player's VipCampaignChain
 * rather than the settings. It sums the stages of all campaigns as the total, works out the
 * current stage number across campaigns, and shows both as a label and a bar, together with the
 * count of rewards ready to collect. Coming-soon mode switches to the coming-soon pivot and puts
 * the localized mission type name in the progress label. A click either shows the campaign hint or
 * opens the VIP campaign screen.
 */
using System;
using UnityEngine;
using Dranera.PocketTroopers;

public sealed class UIVipCampaignButton : UIMissionTypeSelectionButton
{
    [SerializeField]
    [Tooltip("Label showing progress of VIP campaign chain.")]
    private UILabel progressLabel;
    [Tooltip("Label showing progress of VIP campaign.")]
    [SerializeField]
    private UIProgressBar progressBar;
    [SerializeField]
    [Tooltip("Object showing the number of rewards available for collect.")]
    private UISlicedCounter rewardCounter;
    [SerializeField]
    private GameObject infoPivot;
    [SerializeField]
    private GameObject comingSoonPivot;

    private bool isCommingSoonMission;

    public override MissionType MissionType
    {
        get
        {
            return MissionType.VipCampaign;
        }
    }

    private VipCampaignChain CampaignsChain
    {
        get { return GameContext.Game.Player.VipCampaignChain; }
    }

    public override void Setup(MissionButtonSettings settings)
    {
        isCommingSoonMission = settings.IsMissionTypeCommingSoon;
        if (isCommingSoonMission)
        {
            SetupCommingSoon(settings);
        }
        else
        {
            var stagesCount = GetStagesCount();
            var currentStageNumber = GetCurrentStageNumber();
            SetAvailableState(true);
            progressLabel.text = string.Format("{0}/{1}", currentStageNumber, stagesCount);
            progressBar.value = currentStageNumber / (float)stagesCount;
            rewardCounter.Show(CampaignsChain.AvailableStageRewardsCount);
        }
    }

    protected override void OnClicked()
    {
        if (isCommingSoonMission)
        {
            ShowComingSoonMissionHint();
        }
        else
        {
            MenuScreensController.MilitaryBase.ShowVipCampaign(true, false);
        }
    }

    private void SetupCommingSoon(MissionButtonSettings settings)
    {
        SetAvailableState(false);
        var nameId = Loc.GetTranslation("OpponentSelectionScreen", settings.MissionType.ToString());
        progressLabel.text = nameId;
    }

    private void SetAvailableState(bool isAvailable)
    {
        // The reward counter and the info pivot follow the same availability flag, and the
        // coming-soon pivot takes the opposite.
        rewardCounter.gameObject.SetActive(isAvailable);

        infoPivot.SetActive(isAvailable);
        comingSoonPivot.SetActive(!isAvailable);

        SetShadeState(!isAvailable);
        SetEnabledBlinkAnimation(isAvailable);
    }

    private int GetStagesCount()
    {
        var stagesCount = 0;
        foreach (var campaign in CampaignsChain.Campaigns)
        {
            stagesCount += campaign.StagesCount;
        }
        
        return stagesCount;
    }

    /// <summary>
    /// Counts the stages of all campaigns before the current one, adds the completed stages of the
    /// current one, then adds 1 while the current stage is unfinished. With campaigns of 5 and 4
    /// stages, current index 1 and 2 stages completed, an unfinished current stage gives 5 + 2 + 1
    /// = 8 of 9. If CurrentStage reports completed, the 1 is left off and the result is 7.
    /// </summary>
    private int GetCurrentStageNumber()
    {
        var currentStageNumber = 0;
        for (var i = 0; i < CampaignsChain.CurrentCampaignIndex; i++)
        {
            var campaign = CampaignsChain.Campaigns[i];
            currentStageNumber += campaign.StagesCount;
        }

        currentStageNumber += CampaignsChain.CurrentCampaign.CompletedStagesCount;

        return CampaignsChain.CurrentStage.IsCompleted ? currentStageNumber : currentStageNumber + 1;
    }
}
