/*
 * Screen that shows a taunt through its presenter each time it is shown.
 */
using UnityEngine;

public sealed class TauntScreen : MenuScreen
{
    [SerializeField]
    private TauntPresenter tauntPresenter;

    public override void Show()
    {
        base.Show();
        this.tauntPresenter.ShowTaunt();
    }

    /// <summary>
    /// This empty override makes Back do nothing on this screen instead of going to the screens
    /// controller.
    /// </summary>
    public override void Back()
    {
    }
}
