using System;
using Dranera.PocketTroopers;
using UnityEngine;

/// <summary>
/// The Google Play buttons of the profile settings: the sign-in button while the army is not
/// connected to Google Play, the sign-out button while it is.
/// </summary>
public sealed class GoogleButtonsController : MonoBehaviour
{
    [SerializeField]
    [Tooltip("Button that signs in to Google Play.")]
    private UIEventButton signInButton;

    [SerializeField]
    [Tooltip("Button that signs out of Google Play.")]
    private UIEventButton signOutButton;

    /// <summary>
    /// Raised after any of the buttons was pressed.
    /// </summary>
    public event Action ButtonPressed;

    private SocialNetworkAuthorizationController GooglePlayAuthorizationController
    {
        get { return GameContext.Game.AuthorizationController.GooglePlayAuthorizationController; }
    }

    private void Awake()
    {
        this.signInButton.Click += this.SignInButton_Click;
        this.signOutButton.Click += this.SignOutButton_Click;
    }

    /// <summary>
    /// Shows the button that fits whether the army is connected to Google Play.
    /// </summary>
    public void UpdateGoogleButtonsState()
    {
        bool isConnected = GameContext.Game.Player.SocialConnections.IsConnected(SocialNetworkName.GooglePlay);
        this.signInButton.gameObject.SetActive(!isConnected);
        this.signOutButton.gameObject.SetActive(isConnected);
    }

    private void SignInButton_Click()
    {
        this.GooglePlayAuthorizationController.Connect();
        this.OnButtonPressed();
    }

    private void SignOutButton_Click()
    {
        this.GooglePlayAuthorizationController.Logout();
        this.UpdateGoogleButtonsState();
        this.OnButtonPressed();
    }

    private void OnButtonPressed()
    {
        Action handler = this.ButtonPressed;
        if (handler != null)
        {
            handler();
        }
    }
}
