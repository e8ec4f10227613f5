/*
 * Popup that shows a VIP campaign stage reward through its presenter. It hides when the presenter
 * reports the reward collected, and runs the Setup callback once when it hides.
 */
using System;
using Dranera.PocketTroopers;
using UnityEngine;

public sealed class PopupVipCampaignStageReward : Popup
{
    [Tooltip("Presenter managing the interaction with popup.")]
    [SerializeField]
    private VipCampaignStageRewardPresenter presenter;

    private Action onClose;
    
    protected override void Awake()
    {
        base.Awake();

        // This subscription is made once in Awake, so every later Setup and Hide cycle ends
        // through the same handler.
        this.presenter.RewardCollectFinished += this.Presenter_RewardCollectFinished;
    }

    /// <summary>
    /// The callback is stored before ShowReward starts. If the presenter finishes at once and hides
    /// the popup, the callback is already in place.
    /// </summary>
    public void Setup(VipCampaignStage vipCampaignStage, Action onClose)
    {
        this.onClose = onClose;
        
        this.presenter.ShowReward(vipCampaignStage);
    }

    public override void Hide()
    {
        base.Hide();
        // The callback runs after base.Hide and is then cleared, so any later Hide calls do not
        // repeat it.
        this.OnClose();
    }

    private void OnClose()
    {
        if (this.onClose != null)
        {
            this.onClose();
            this.onClose = null;
        }
    }

    private void Presenter_RewardCollectFinished()
    {
        this.Hide();
    }
}
