/*
 * Ladder briefing screen. Awake defaults the battle initiator to the player's ladder, callers set
 * LadderOpponent, and Show hands both to the presenter.
 */
using UnityEngine;
using Dranera.PocketTroopers;

public sealed class LadderMissionBriefingScreen : MenuScreen
{
    [SerializeField]
    private LadderMissionBriefingPresenter briefingPresenter;

    protected override void Awake()
    {
        base.Awake();
        BattleInitiator = GameContext.Game.Player.Ladder;
    }

    public IBattleInitiator BattleInitiator
    {
        get;
        set;
    }

    /// <summary>
    /// Set by the caller before Show; if it is never set, Show passes null to the presenter.
    /// </summary>
    public LadderOpponent LadderOpponent
    {
        get;
        set;
    }

    public override void Show()
    {
        base.Show();
        briefingPresenter.ShowView(LadderOpponent, BattleInitiator);
    }

    public override void Hide()
    {
        base.Hide();
        briefingPresenter.HideView();
    }
}
