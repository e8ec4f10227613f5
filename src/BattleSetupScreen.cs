/*
 * Shows the battle setup screen and turns its presenter on or off together with the screen's root.
 */
using UnityEngine;

public sealed class BattleSetupScreen : MenuScreen
{
    [SerializeField]
    private BattleSetupPresenter setupBattlePresenter;

    public override void Show()
    {
        base.Show();
        setupBattlePresenter.Enable();
    }

    public override void Hide()
    {
        base.Hide();
        setupBattlePresenter.Disable();
    }

    /// <summary>
    /// Back opens a leave confirmation popup instead of going straight back through the screens
    /// controller.
    /// </summary>
    public override void Back()
    {
        setupBattlePresenter.ShowLeaveConfirmationPopup();
    }
}
