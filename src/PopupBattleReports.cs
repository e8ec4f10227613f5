/*
 * Popup that asks its presenter to set up the battle reports each time it is shown.
 */
using UnityEngine;

public sealed class PopupBattleReports : Popup
{
    [SerializeField]
    private BattleReportsPresenter battleReportsPresenter;

    public override void Show()
    {
        base.Show();
        battleReportsPresenter.SetupReports();
    }
}
