using Dranera.Unity.Common.Core;
using UnityEngine;

/// <summary>
/// Represents pop-up window for app rate.
/// </summary>
public sealed class PopupRateMe : Popup
{
    [SerializeField]
    private UIEventButton confirmButton;

    [SerializeField]
    private UIEventButton declineButton;

    protected override void Awake()
    {
        base.Awake();
        confirmButton.Click += ConfirmButton_Click;
        declineButton.Click += DeclineButton_Click;
    }

    /// <summary>
    /// Displays this pop-up window.
    /// </summary>
    public override void Show()
    {
        base.Show();
        // The flag is saved on every show, so it records that the prompt appeared, whether or not
        // the player rated.
        PlayerPrefsExtensions.SetPlayerPrefsBool("RateMeWasShown", true);
    }

    /// <summary>
    /// Closes pop-up.
    /// </summary>
    private void DeclineButton_Click()
    {
        Hide();
    }

    /// <summary>
    /// Opens the game in app store.
    /// </summary>
    private void ConfirmButton_Click()
    {
        // The store page opens before the pop-up hides.
        Application.OpenURL(ConfigurationManager<AppConfiguration>.Configuration.Credentials.StoreLink);
        Hide();
    }
}
