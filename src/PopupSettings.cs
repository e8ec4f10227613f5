using Dranera.Unity.Common.Service.Audio;
using UnityEngine;

/// <summary>
/// Represents the pop-up window for settings showing.
/// </summary>
public sealed class PopupSettings : Popup
{
    [SerializeField]
    private SettingsPresenter presenter;

    protected override void Awake()
    {
        base.Awake();
        // The presenter can close the pop-up itself, which deactivates it through Hide.
        presenter.PopupCloseRequested += Hide;
    }

    /// <summary>
    /// Displays this pop-up window.
    /// </summary>
    public override void Show()
    {
        base.Show();
        // The presenter is activated after the base show, and deactivated after the base hide.
        presenter.Activate();
    }

    public override void Hide()
    {
        base.Hide();
        presenter.Deactivate();
    }
}
