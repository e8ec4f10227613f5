/*
 * Shows the parameters of one soldier after a battle. The caller stores that soldier's result with
 * Setup, and Show then hands it to the presenter. Hide resets the presenter, and Back sends
 * navigation to the presenter rather than to the screens controller.
 */
using Dranera.PocketTroopers;
using UnityEngine;

public sealed class BattleEndSoldierParametersScreen : MenuScreen
{
    [SerializeField]
    [Tooltip("Object responsible for showing parameters of a single soldier, who participated in a battle.")]
    private BattleEndSoldierParametersPresenter presenter;

    private SoldierBattleResultData soldierBattleResult;

    /// <summary>
    /// Call this before Show. Show reads the stored result, so without it the presenter gets null
    /// or the result stored last time.
    /// </summary>
    public void Setup(SoldierBattleResultData soldierBattleResult)
    {
        this.soldierBattleResult = soldierBattleResult;
    }

    public override void Show()
    {
        base.Show();

        this.presenter.Setup(this.soldierBattleResult);
    }

    public override void Hide()
    {
        base.Hide();

        this.presenter.ResetPresenter();
    }

    public override void Back()
    {
        this.presenter.ShowBattleEndSoldiersResult();
    }
}
