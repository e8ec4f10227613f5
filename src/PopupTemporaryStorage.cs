/*
 * Popup that turns on the temporary storage presenter while shown and turns it off on Hide.
 */
using UnityEngine;

public sealed class PopupTemporaryStorage : Popup
{
    [SerializeField]
    private TemporaryStoragePresenter storagePresenter;

    public override void Show()
    {
        // This early return stops a second Show from activating the presenter twice.
        if (IsActive) return;
        
        base.Show();
        
        storagePresenter.Activate();
    }

    public override void Hide()
    {
        base.Hide();
        
        storagePresenter.Deactivate();
    }
}
