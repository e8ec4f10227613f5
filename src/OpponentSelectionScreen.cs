/*
 * Opponent selection screen whose rescan flag is used once. Show passes the flag to the presenter
 * and then clears it, so only the next Show after SetRescanNecessary(true) requests a rescan.
 */
using UnityEngine;

public sealed class OpponentSelectionScreen : MenuScreen
{
    [SerializeField]
    private OpponentSelectionPresenter opponentSelectionViewPresenter;

    /// <summary>
    /// Starts as true, so the very first Show requests a rescan.
    /// </summary>
    private bool isRescanNecessary = true;

    public override void Show()
    {
        base.Show();
        opponentSelectionViewPresenter.EnableView(isRescanNecessary);
        isRescanNecessary = false;
    }

    public override void Hide()
    {
        opponentSelectionViewPresenter.DisableView();
        base.Hide();
    }

    public void SetRescanNecessary(bool isRescanNecessary)
    {
        this.isRescanNecessary = isRescanNecessary;
    }

    public override void Back()
    {
        opponentSelectionViewPresenter.NaviageToCommandCenter();
    }
}
