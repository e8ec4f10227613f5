/*
 * Fills two labels for the optional reward and tracks whether it is shown. Show looks up the bonus
 * subscription's duration in the game config and writes it as "+" followed by a single short time
 * component. It also writes completed stages over the minimum days, with an NGUI colour tag before
 * the total, for example 3 and 10 give "3/[ffbc00]10".
 */
using Dranera.PocketTroopers.Datastore;
using System;
using UnityEngine;

public sealed class VipCampaignOptionalRewardView : MonoBehaviour
{
    [SerializeField][Tooltip("Label displaying the progress of completion the VIP mission.")] 
    private UILabel missionsProgressLabel;
    [SerializeField][Tooltip("Label displaying the duration of VIP subscription.")] 
    private UILabel vipSubscriptionDurationLabel;

    private GameConfigProvider cfg = new GameConfigProvider();

    public bool IsVisible { get; private set; }

    public void Show(int completedStagesCount, int minCampaignDurationDays, string bonusVipSubscriptionId)
    {
        IsVisible = true;
        TimeSpan duration = cfg.GetVipSudscriptionDuration(bonusVipSubscriptionId);
        
        gameObject.SetActive(true);
        vipSubscriptionDurationLabel.text = GetDurationText(duration);
        missionsProgressLabel.text = string.Format("{0}/{1}{2}", 
            completedStagesCount, "[ffbc00]", minCampaignDurationDays);
    }

    public void Hide()
    {
        IsVisible = false;
        gameObject.SetActive(false);
    }

    private string GetDurationText(TimeSpan duration)
    {
        return string.Format("+{0}", duration.ToShortSingleTimeComponentString());
    }
}
