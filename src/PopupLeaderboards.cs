using Dranera.PocketTroopers.Leaderboards.Data;
using UnityEngine;

/// <summary>
/// Represents the pop-up window, designated for multiple leaderboards view.
/// </summary>
public sealed class PopupLeaderboards : Popup
{
    [SerializeField]
    private LeaderboardsPresenter leaderboardsPresenter;

    private int mainCameraCullingMask;

    /// <summary>
    /// Displays this pop-up window.
    /// </summary>
    public override void Show()
    {
        // When already open, the presenter is not shown again, so it stays shown once per opening.
        if (IsActive)
        {
            base.Show();
            return;
        }

        base.Show();
        leaderboardsPresenter.Show();
    }

    public override void Hide()
    {
        base.Hide();
        leaderboardsPresenter.Hide();
    }
}
