/*
 * Popup that activates its arsenal grid presenter after showing and deactivates it after hiding.
 */
using UnityEngine;

public sealed class PopupArsenal : Popup
{
    [SerializeField]
    private ArsenalGridPopupPresenter presenter;

    public override void Show()
    {
        base.Show();
        presenter.Activate();
    }

    public override void Hide()
    {
        base.Hide();
        presenter.Deactivate();
    }
}
