/*
 * Briefing screen for campaign, VIP, boss and farm missions. Callers set MissionData, and Show
 * passes it to the presenter.
 */
using UnityEngine;
using Dranera.PocketTroopers;

public sealed class MissionBriefingScreen : MenuScreen
{
    [SerializeField]
    private MissionBriefingPresenter briefingPresenter;

    public MissionVisulaizationData MissionData
    {
        get;
        set;
    }

    public override void Show()
    {
        base.Show();

        // MissionData must be set before Show because it is dereferenced here. VIP missions also
        // switch the map to its briefing view.
        if (MissionData.MissionType == MissionType.VipCampaign)
        {
            Singleton<VipCampaignMap>.Instance.ShowVipCampaignBriefing();
        }

        briefingPresenter.ShowView(MissionData);
    }

    public override void Hide()
    {
        base.Hide();
        briefingPresenter.HideView();
    }
}
