/*
 * Shows the friends help screen and turns its presenter on or off with it. Back returns to the
 * soldiers list through the presenter.
 */
using UnityEngine;

public sealed class FriendsHelpScreen : MenuScreen
{
    [SerializeField]
    private FriendsHelpPresenter presenter;

    public override void Show()
    {
        base.Show();
        this.presenter.Enable();
    }

    public override void Hide()
    {
        base.Hide();
        this.presenter.Disable();
    }

    public override void Back()
    {
        this.presenter.ReturnToSoldiersList();
    }
}
