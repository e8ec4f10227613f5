/*
 * Campaign menu screen that shows and hides its presenter along with the base screen and leaves
 * back handling to the presenter.
 */
using UnityEngine;

public sealed class CampaignScreen : MenuScreen
{
    [SerializeField]
    private CampaignPresenter presenter;

    public override void Show()
    {
        base.Show();
        presenter.ShowView();
    }

    public override void Hide()
    {
        base.Hide();
        presenter.HideView();
    }

    public override void Back()
    {
        presenter.ProcessBack();
    }
}
