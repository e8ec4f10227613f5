/*
 * Shows the battle-end reward menu screen, with the presenter doing the setup on Show and handling
 * navigation on Back.
 */
using UnityEngine;

public sealed class BattleEndRewardScreen : MenuScreen
{
    [SerializeField]
    private BattleEndRewardPresenter presenter;

    public override void Show()
    {
        base.Show();

        this.presenter.Setup();
    }

    public override void Back()
    {
        this.presenter.ShowBattleEndSoldiersResult();
    }
}
