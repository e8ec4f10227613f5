/*
 * VIP campaign screen. Callers set ShowAnimated and RescanOnClose, then Show switches the map to
 * its overview and passes both flags to the presenter.
 */
using UnityEngine;

public sealed class VipCampaignScreen : MenuScreen
{
    [SerializeField]
    private VipCampaignPresenter presenter;

    public bool RescanOnClose
    {
        get;
        set;
    }

    public bool ShowAnimated
    {
        get;
        set;
    }

    public override void Show()
    {
        base.Show();

        Singleton<VipCampaignMap>.Instance.ShowVipCampaignOverview();

        presenter.SetupView(ShowAnimated, RescanOnClose);
    }

    public override void Hide()
    {
        // Cleared on every hide, so the animation applies only to the showing it was requested
        // for; RescanOnClose keeps its value.
        ShowAnimated = false;
        base.Hide();
    }

    public override void Back()
    {
        presenter.ShowOpponentSelection();
    }
}
