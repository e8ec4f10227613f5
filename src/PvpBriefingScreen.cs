/*
 * PvP briefing that shows the arena's selected opponent, so that opponent must be selected before
 * Show. Both the back button and Back return to opponent selection without a rescan.
 */
using UnityEngine;
using Dranera.PocketTroopers;

public sealed class PvpBriefingScreen : MenuScreen
{
    [SerializeField]
    private PvpBriefingPresenter opponentArmyPreviewPresenter;
    
    [SerializeField]
    private UIEventButton backButton;

    protected override void Awake()
    {
        base.Awake();
        backButton.Click += BackButton_Click;
    }

    public override void Show()
    {
        base.Show();
        
        var arena = GameContext.Game.Arena;
        opponentArmyPreviewPresenter.ShowOpponent(arena, arena.SelectedOpponent);
    }

    public override void Hide()
    {
        base.Hide();
        opponentArmyPreviewPresenter.HideOpponent();
    }

    /// <summary>
    /// Goes through ShowOpponentSelection rather than the controller's Back, so this screen is
    /// pushed to history instead of the stack being popped.
    /// </summary>
    public override void Back()
    {
        MenuScreensController.MilitaryBase.ShowOpponentSelection(false);
    }

    private void BackButton_Click()
    {
        Back();
    }
}
