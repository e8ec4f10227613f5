/*
 * Troopers list screen that shows and hides its presenter's view; SetPreviewMode writes the mode
 * straight to the presenter.
 */
using UnityEngine;

public class TroopersListScreen : MenuScreen
{
    [SerializeField]
    private TroopersListPresenter presenter;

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

    public void SetPreviewMode(TroopersListPreviewMode mode)
    {
        presenter.PreviewMode = mode;
    }
}
