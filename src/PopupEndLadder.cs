/*
 * Popup showing the ladder result. Collecting the reward through the presenter runs the Setup
 * callback once and hides the popup, and the presenter's collect event is subscribed only while
 * the popup is shown.
 */
using System;
using Dranera.PocketTroopers.Common;
using UnityEngine;

public sealed class PopupEndLadder : Popup
{
    [SerializeField]
    private EndLadderPresenter endLadderPresenter;

    private Action onCollect;

    public override void Show()
    {
        base.Show();
        endLadderPresenter.Show();
        endLadderPresenter.CollectReward += EndLadderPresenter_CollectReward;
    }

    public override void Hide()
    {
        base.Hide();
        endLadderPresenter.CollectReward -= EndLadderPresenter_CollectReward;
    }

    private void EndLadderPresenter_CollectReward()
    {
        ProcessCollectReward();
        Hide();
    }

    public void Setup(string playerName, int resultPosition, int awardedGroupIndex, PlayerReward reward, Action onCollect)
    {
        this.onCollect = onCollect;
        endLadderPresenter.Setup(playerName, resultPosition, awardedGroupIndex, reward);
    }

    private void ProcessCollectReward()
    {
        // The field is cleared before the call, so a repeated collect event cannot run the
        // callback twice.
        var localOnCollect = onCollect;
        if (onCollect != null)
        {
            onCollect = null;
            localOnCollect();
        }
    }
}
