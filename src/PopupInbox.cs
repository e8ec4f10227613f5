/*
 * Shows and hides its inbox presenter together with itself; a Show while already active is
 * ignored.
 */
using UnityEngine;

public sealed class PopupInbox : Popup
{
    [SerializeField]
    private InboxPresenter inboxPresenter;

    public override void Show()
    {
        if (IsActive)
        {
            // Already showing.
            return;
        }

        base.Show();
        inboxPresenter.Show();
    }

    public override void Hide()
    {
        base.Hide();
        inboxPresenter.Hide();
    }
}
