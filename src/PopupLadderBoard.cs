using Dranera.PocketTroopers.LadderBoard.Data;
using UnityEngine;

/// <summary>
/// Represents pop-up window for interaction with the ladderboard.
/// </summary>
public sealed class PopupLadderBoard : Popup
{
    [SerializeField]
    private global::LadderBoardPresenter ladderBoardPresenter;

    private LadderOpponent opponent;

    /// <summary>
    /// Displays this pop-up window.
    /// </summary>
    public override void Show()
    {
        // When already open, only the base Show runs, so the presenter is not activated a second
        // time.
        if (IsActive)
        {
            base.Show();
            return;
        }

        base.Show();
        this.ladderBoardPresenter.Activate(this.opponent);
    }

    public override void Hide()
    {
        // The presenter is deactivated before the base hide, while the window is still active.
        ladderBoardPresenter.Deactivate();
        base.Hide();
    }

    public void Setup(LadderOpponent ladderOpponent)
    {
        this.opponent = ladderOpponent;
    }
}
