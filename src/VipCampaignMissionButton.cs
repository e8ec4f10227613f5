using System;
using Dranera.PocketTroopers.Datastore;
using UnityEngine;

/// <summary>
/// Provives fucntionality of button that allows player to launch a PvE mission.
/// </summary>
[RequireComponent(typeof(MissionSummaryView))]
public sealed class VipCampaignMissionButton : MonoBehaviour
{
    /// <summary>
    /// Event rised on button click.
    /// </summary>
    public event Action<VipCampaignMission> Clicked;

    [SerializeField]
    private GameObject vipOverlayObject;

    private MissionSummaryView missionSummaryView;
    private VipCampaignMission mission;

    private void Awake()
    {
        missionSummaryView = transform.GetComponent<MissionSummaryView>();
        missionSummaryView.Clicked += MissionSummaryView_Clicked;
    }

    private void MissionSummaryView_Clicked(CampaignMissionState campaignMissionState)
    {
        OnClicked();
    }

    private void OnClicked()
    {
        if(Clicked != null)
        {
            Clicked(mission);
        }
    }

    /// <summary>
    /// Activates VIP mission button.
    /// </summary>
    /// <param name="mission">Mission to be started if players clicks the button.</param>
    /// <param name="missionState">State of the mission</param>
    /// <param name="isVipAdditionalMission">Whether it is a VIP additional mission.</param>
    public void Show(VipCampaignMission mission, CampaignMissionState missionState, bool isVipAdditionalMission)
    {
        this.mission = mission;
        // Hidden only when the mission is current and has no summary; every other state stays
        // visible.
        var isVisible = mission.MissionSummary != null || missionState != CampaignMissionState.Current;
        gameObject.SetActive(isVisible);
        
        // Initialized even when hidden, so the view holds the mission state if it is shown later.
        missionSummaryView.Initialize(missionState, mission.Name);
        vipOverlayObject.SetActive(isVipAdditionalMission);
    }

    /// <summary>
    /// Deactivares VIP mission button.
    /// </summary>
    public void Hide()
    {
        gameObject.SetActive(false);
    }
}
