/*
 * Shows the screen listing the soldiers' results after a battle. Show and Hide switch the
 * presenter's view on and off, and Back goes to the command center through the presenter.
 */
using UnityEngine;

public sealed class BattleEndSoldiersResultScreen : MenuScreen
{
    [SerializeField]
    private BattleEndSoldiersResultPresenter presenter;

    public override void Show()
    {
        base.Show();
        this.presenter.ShowView();
    }

    public override void Hide()
    {
        base.Hide();
        this.presenter.HideView();
    }

    public override void Back()
    {
        this.presenter.GoToCommandCenter();
    }
}
