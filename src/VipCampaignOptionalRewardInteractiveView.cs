/*
 * Shows the VIP campaign's optional bonus reward and keeps its status text, colour and expiry
 * timer in step with the campaign. ShowReward stores the campaign, animates the view in, fills the
 * inner reward view, sets the label and timer, clears the persisted hidden flag and enables input.
 * A click always shows a description popup; if the bonus is already lost, it also persists the
 * hidden flag and animates the view out. When the countdown ends, only the status label is
 * refreshed from the stored campaign.
 */
using System;
using Dranera.PocketTroopers.Communication.Queries.Requests.QueryModels.Campaign;
using UnityEngine;

public sealed class VipCampaignOptionalRewardInteractiveView : MonoBehaviour
{
    /// <summary>
    /// Scale of the category icon in the description popup.
    /// </summary>
    const float POPUP_ICON_SCALE = 0.53f;

    [SerializeField][Tooltip("Object visualization an optional reward for VIP campaign.")]
    private VipCampaignOptionalRewardView optionalRewardView;

    [SerializeField][Tooltip("Button which handles input on optional reward view.")]
    private UITransparentEventButton optionalRewardButton;

    [SerializeField][Tooltip("Shows the status of the VIP campaign optional reward (whether player can receive it or not).")]
    private UILabel optionalRewardStatusLabel;

    [SerializeField][Tooltip("Object providing functionality for animation of transition to/from some UI element.")]
    private UITransition uiAnimation;

    [SerializeField][Tooltip("Object which shows the countdown of the bonus reward is still available for player.")]
    private TimerView expirationCountdown;

    VipCampaign vipCampaign;

    private void Awake()
    {
        optionalRewardButton.Click += OptionalRewardButton_Click;
        expirationCountdown.CountdownFinished += ExpirationCountdown_CountdownFinished;
    }

    public void ShowReward(VipCampaign vipCampaign)
    {
        this.vipCampaign = vipCampaign;

        uiAnimation.Show(immediately: false);
        optionalRewardView.Show(vipCampaign.CompletedStagesCount, vipCampaign.MinCampaignDurationDays,
            vipCampaign.BonusVipSubscriptionId);

        SetupRewardStatusLabel(vipCampaign);
        UpdateTimer(vipCampaign);

        // ShowReward always clears the flag, undoing an earlier click that set it after the bonus
        // was lost.
        AuthorizedPlayerPrefs.SetBool("IsVipCampaignOptionalRewardHidden", false);
        optionalRewardButton.IsEnabled = true;
    }

    public void Hide(bool isAnimated)
    {
        // Input is disabled first, so a second click cannot reach the handler while the view is
        // hiding.
        optionalRewardButton.IsEnabled = false;

        if (isAnimated)
        {
            uiAnimation.Hide(immediately: false);
        }
        else
        {
            optionalRewardView.Hide();
        }
    }

    private void SetupRewardStatusLabel(VipCampaign vipCampaign)
    {
        optionalRewardStatusLabel.color = vipCampaign.IsBonusRewardAvailable
            ? (Color) Constants.Colors.WHITE
            : (Color) Constants.Colors.RED;
        optionalRewardStatusLabel.text = GetRewardStatusLabel(vipCampaign);
    }

    private string GetRewardStatusLabel(VipCampaign vipCampaign)
    {
        // The checks run in order, so the first match wins. For example, a campaign with zero
        // completed stages gets the not-started text even if its bonus is no longer available.
        if (vipCampaign.CompletedStagesCount == 0)
        {
            return Loc.GetTranslation("VipCampaign", "CampaignNotStartedOptionalRewardViewText");
        }

        if (!vipCampaign.IsBonusRewardAvailable)
        {
            return Loc.GetTranslation("VipCampaign", "LostOptionalRewardViewText");
        }

        if (vipCampaign.CurrentStage.IsCompleted)
        {
            return Loc.GetTranslation("VipCampaign", "WaitingMIssionsOptionalRewardViewText");
        }

        return Loc.GetTranslation("VipCampaign", "ExpirationOptionalRewardViewText");
    }

    private void UpdateTimer(VipCampaign vipCampaign)
    {
        // The timer shows in exactly the case where the label falls through to the expiration
        // text. For example, with 2 completed stages, the bonus available and the current stage
        // unfinished, both the timer and the expiration text appear.
        var isTimerVisible = vipCampaign.IsBonusRewardAvailable && 
            !vipCampaign.CurrentStage.IsCompleted && vipCampaign.CompletedStagesCount > 0;
        if (isTimerVisible)
        {
            expirationCountdown.Show(vipCampaign.BonusRewardAvailableCountdown, TimeSpanStringFormat.ShortCoupleTimeComponent);
        }
        else
        {
            expirationCountdown.Hide();
        }
    }

    private void OptionalRewardButton_Click()
    {
        ShowDescriptionPopup();

        if (!vipCampaign.IsBonusRewardAvailable)
        {
            // The flag is saved before the hide animation starts, so the hidden state is persisted
            // whether or not the animation completes.
            AuthorizedPlayerPrefs.SetBool("IsVipCampaignOptionalRewardHidden", true);
            Hide(isAnimated: true);
        }
    }

    private void ExpirationCountdown_CountdownFinished()
    {
        // IsBonusRewardAvailable is read again here, so the label's colour and text follow the
        // campaign's state when the countdown ends.
        SetupRewardStatusLabel(vipCampaign);
    }

    private void ShowDescriptionPopup()
    {
        var messageKey = vipCampaign.IsBonusRewardAvailable
            ? "OptionalRewardAvailablePopupMessage"
            : "OptionalRewardLostPopupMessage";

        var translatedMessage = Loc.GetTranslation("VipCampaign", messageKey);
        var popupTitle = Loc.GetTranslation("VipCampaign", "OptionalRewardReceiveConditionPopupTitle");
        var okButtonTitle = Loc.GetTranslation("PopupConfirm", "DefaultConfirmButton");

        SpriteSettings sprite = new SpriteSettings("CategoryIcon3", POPUP_ICON_SCALE);

        PopupManager.ShowInfoMessage(sprite, popupTitle, translatedMessage, okButtonTitle);
    }
}
