/*
 * Shows the battle visualization and keeps its presenter enabled only while the screen is shown.
 * Back is inherited from the base screen.
 */
using UnityEngine;

public sealed class BattleVisualizationScreen : MenuScreen
{
    [SerializeField]
    private BattleVisualizationPresenter battlePresenter;

    public override void Show()
    {
        base.Show();
        battlePresenter.Enable();
    }

    public override void Hide()
    {
        base.Hide();
        battlePresenter.Disable();
    }
}
