/*
 * Connects the registration view to the game's authorization controller and social connections. A
 * tap with a non-empty army name shows the progress HUD, disables the button and registers with
 * the device. Success logs analytics, loads the purchase list and tries to connect Google Play,
 * after which the player enters the military base. A DeviceAlreadyExist failure returns to the
 * start scene. Other registration failures re-enable the button with a warning. A social network
 * error shows a popup that leads to the start scene.
 */
using System.Linq;
using UnityEngine;
using Dranera.PocketTroopers;

public sealed class RegistrationPresenter : MonoBehaviour
{
#pragma warning disable 0649
    [SerializeField]
    [Tooltip("View visualizing the registration.")]
    private AuthorizationView authorizationView;
#pragma warning restore

    #region Properties

    /// <summary>
    /// These properties read through GameContext.Game on every access instead of caching
    /// references.
    /// </summary>
    private Shop Shop
    {
        get
        {
            return GameContext.Game.Shop;
        }
    }

    private AuthorizationController AuthorizationController
    {
        get
        {
            return GameContext.Game.AuthorizationController;
        }
    }

    private SocialConnections SocialConnections
    {
        get
        {
            return GameContext.Game.Player.SocialConnections;
        }
    }

    private Game Game
    {
        get
        {
            return GameContext.Game;
        }
    }

    #endregion

#region MonoBehaviour callbacks

    private void Start()
    {
        this.authorizationView.RegistrationButtonTap += this.AuthorizationView_RegistrationButtonTap;

        // Controller and social events are removed in OnDestroy because those objects live in the
        // game context, not on this presenter.
        this.AuthorizationController.RegistrationSucceeded += this.AuthorizationController_RegistrationSucceeded;
        this.AuthorizationController.RegistrationFailed += this.AuthorizationController_RegistrationFailed;
        this.AuthorizationController.SocialNetworkErrorOccurred += this.AuthorizationController_SocialNetworkErrorOccurred;

        this.SocialConnections.ConnectSucceeded += this.SocialConnections_ConnectSucceeded;
        this.SocialConnections.ConnectFailed += this.SocialConnections_ConnectFailed;
    }

    private void OnDestroy()
    {
        this.AuthorizationController.RegistrationSucceeded -= this.AuthorizationController_RegistrationSucceeded;
        this.AuthorizationController.RegistrationFailed -= this.AuthorizationController_RegistrationFailed;
        this.AuthorizationController.SocialNetworkErrorOccurred -= this.AuthorizationController_SocialNetworkErrorOccurred;

        this.SocialConnections.ConnectSucceeded -= this.SocialConnections_ConnectSucceeded;
        this.SocialConnections.ConnectFailed -= this.SocialConnections_ConnectFailed;
    }

    #endregion

    private void Register(string desiredArmyName)
    {
        // The name is trimmed again here after the view's trim. HideWarning clears any earlier
        // message before the request is sent.
        desiredArmyName = desiredArmyName.Trim();
        this.authorizationView.HideWarning();
        this.AuthorizationController.RegisterWithDevice(desiredArmyName);
    }

    private void RepeatRegistration(string warning)
    {
        // Re-enables the button that the tap disabled, then shows the warning, whose shake blocks
        // input until it finishes.
        this.authorizationView.SetEnabledRegistrationButton(true);
        this.authorizationView.ShowWarning(warning);
    }

    private void StartGame()
    {
        // Analytics are logged before the purchase list loads and the social connect starts.
        AnalyticLogger.LogActivateApp();
        AnalyticLogger.LogSuccessfulRegistration();
        this.Shop.LoadPurchasesList();
        this.ConnectGooglePlay();
    }

    private void ConnectGooglePlay()
    {
        // With no Google Play entry, the player goes straight to the base. Otherwise, entering the
        // base waits for ConnectSucceeded.
        var googleSocialConnection = this.SocialConnections.FirstOrDefault(connection => connection.SocialNetworkInfo.Name == SocialNetworkName.GooglePlay);
        if (googleSocialConnection != null)
        {
            PersistentGenericSingleton<ProgressHUD>.Instance.Show();
            googleSocialConnection.Connect();
        }
        else
        {
            this.GoToMilitaryBase();
        }
    }

    private void GoToStartScene()
    {
        this.Game.LoadScene(Scene.Start);
    }

    private void ShowConfirmationPopup(string message, System.Action<DialogResult> onClose)
    {
        var title = Loc.GetTranslation("Social", "AuthTitle");
        var confirmation = Loc.GetTranslation("PopupConfirm", "DefaultConfirmButton");
        PopupManager.ShowActionConfirmationDialog(title, message, confirmation, onClose, ConfirmPopupIcon.Alert);
    }
    
    private void GoToMilitaryBase()
    {
        // The current location is cast to UnauthorizedLocation; any other type makes this cast
        // throw InvalidCastException.
        var nextLocation = (UnauthorizedLocation)this.Game.CurrentLocation;
        nextLocation.EnterMilitaryBase();
    }

    #region View Event Handlers
    
    private void AuthorizationView_RegistrationButtonTap(string armyName)
    {
        // An empty name shows the localized warning without contacting the controller.
        if (!string.IsNullOrEmpty(armyName)) {
            PersistentGenericSingleton<ProgressHUD>.Instance.Show();
            this.authorizationView.SetEnabledRegistrationButton(false);
            Register(armyName);
        } else {
            var warning = Loc.GetTranslation("Registration", "NAME YOUR ARMY");
            RepeatRegistration(warning);
        }
    }

    #endregion

    #region AuthorizationController Event Handlers

    private void AuthorizationController_RegistrationSucceeded(RegistrationSucceededEventArgs e)
    {
        // The HUD shown on tap is hidden in each controller and social outcome handler.
        PersistentGenericSingleton<ProgressHUD>.Instance.Hide();
        this.StartGame();
    }

    private void AuthorizationController_SocialNetworkErrorOccurred(SocialNetworkErrorEventArgs e)
    {
        PersistentGenericSingleton<ProgressHUD>.Instance.Hide();
        var message = Loc.GetTranslation("Social", "NotSpecifiedAuthError");
        // The dialog result is ignored, so closing the popup in any way returns to the start
        // scene.
        this.ShowConfirmationPopup(message, dialogResult => this.GoToStartScene());
    }

    private void SocialConnections_ConnectFailed()
    {
        // A failed connect only hides the HUD, so the player stays on this screen and does not
        // enter the base.
        PersistentGenericSingleton<ProgressHUD>.Instance.Hide();
    }

    private void SocialConnections_ConnectSucceeded()
    {
        PersistentGenericSingleton<ProgressHUD>.Instance.Hide();
        GoToMilitaryBase();
    }

    private void AuthorizationController_RegistrationFailed(AuthorizationResponseErrorEventArgs e)
    {
        PersistentGenericSingleton<ProgressHUD>.Instance.Hide();
        switch (e.FailureReason) {
            // An existing device leads to the start scene; every other reason lets the user try
            // registering again.
            case AuthorizationFailureReason.DeviceAlreadyExist:
                GoToStartScene();
                break;

            default:
                var warning = Loc.GetTranslation("Registration", "CAN'T REGISTER NEW PLAYER");
                RepeatRegistration(warning);
                break;
        }
    }

    #endregion
}
