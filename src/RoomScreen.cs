/*
 * Base room screen that refreshes its presenter on show and sends Back to the headquarters
 * overview.
 */
using UnityEngine;

public sealed class RoomScreen : MenuScreen
{
    [SerializeField]
    private MilitaryBaseRoomPresenter roomPresenter;

    public override void Show()
    {
        base.Show();
        roomPresenter.UpdateView();
    }

    public override void Back()
    {
        roomPresenter.NavigateToHeadquartersOverview();
    }
}
