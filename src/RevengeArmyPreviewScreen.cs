/*
 * Shows an opponent from battle history. Callers set OpponentData, then Show passes it to the
 * presenter together with the game's battle history. Back, which the back button also triggers,
 * returns to the room.
 */
using UnityEngine;
using Dranera.PocketTroopers;

public sealed class RevengeArmyPreviewScreen : MenuScreen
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

    public OpponentData OpponentData
    {
        get;
        set;
    }

    public override void Show()
    {
        base.Show();

        opponentArmyPreviewPresenter.ShowOpponent(GameContext.Game.BattleHistory, OpponentData);
    }

    public override void Hide()
    {
        base.Hide();
        opponentArmyPreviewPresenter.HideOpponent();
    }

    /// <summary>
    /// The room screen is shown first, so this screen is hidden and pushed to history before the
    /// camera moves to the command center and the battle reports popup opens.
    /// </summary>
    public override void Back()
    {
        MenuScreensController.MilitaryBase.ShowRoomScreen();
        NavigateToCommandCenter();
        PopupManager.ShowBattleReports();
    }

    private void NavigateToCommandCenter()
    {
        Singleton<MilitaryBaseCameraManager>.Instance.NavigateTo(MilitaryBaseCameraAnchorId.CommandCenter);
    }

    private void BackButton_Click()
    {
        Back();
    }
}
