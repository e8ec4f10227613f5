/*
 * Shows the user-facing reaction to failed REST operations. It hides progress overlays, shows a
 * localized popup and, depending on the failure, refreshes game state, opens the store or resends
 * the request. It also tells the networking layer whether an error body may be parsed, by
 * rejecting HTML pages.
 */
using System.Text.RegularExpressions;
using Dranera.PocketTroopers;
using Dranera.Unity.Common.Networking.Rest;
using UnityEngine;

public sealed class PocketTroopsOperationsFailureHandler : IBaseOperationsFailureHandler, IPocketTroopsOperationsFailureHandler
{
    private const string INVALID_RESPONSE_TYPE_PATTERN = "</html>";

    /// <summary>
    /// Read on each access, so every call uses the game that GameContext holds at that moment.
    /// </summary>
    private Game Game
    {
        get { return GameContext.Game; }
    }

    private IRestClient RestClient
    {
        get { return PersistentGenericSingleton<RestClient>.Instance; }
    }

    private PopupNotification View
    {
        get { return PersistentGenericSingleton<CommonPopupManager>.Instance.PopupCustomNotification; }
    }

    #region IBaseOperationsFailureHandler Members

    public bool CanHandleResponseErrorData(HttpResponse httpResponseError)
    {
        // A body containing a closing html tag, matched case-insensitively, is an HTML page and
        // not API error data, so it is reported as unhandleable.
        return Regex.IsMatch(httpResponseError.DataAsText, INVALID_RESPONSE_TYPE_PATTERN, RegexOptions.IgnoreCase) == false;
    }

    public void HandleInternalServerError()
    {
        ProgressHUD.Instance.Hide();
        LoadingScreen.Instance.Hide();
        var title = GetTranslation("InternalTitle");
        var message = GetTranslation("InternalText");
        var button = GetTranslation("InternalButton");
        // Game.RefreshState is bound to the current Game at the moment the popup is shown, and it
        // runs when the button is pressed.
        View.Show(title, message, button, Game.RefreshState, true);
    }

    public void HandleInvalidResponseDataFormat()
    {
        ProgressHUD.Instance.Hide();
        LoadingScreen.Instance.Hide();
        var title = Loc.GetTranslation("ErrorMessages", "ProbalyRedirectTitle");
        var message = Loc.GetTranslation("ErrorMessages", "ProbalyRedirectText");
        var button = Loc.GetTranslation("ErrorMessages", "ProbalyRedirectButton");
        View.Show(title, message, button, Game.RefreshState, true);
    }

    public void HandleNewClientVersionIsAvailable()
    {
        ProgressHUD.Instance.Hide();
        // Only the progress HUD is hidden here, not the loading screen, before the update popup is
        // shown.
        var title = GetTranslation("UpdateGameTitle");
        var message = GetTranslation("UpdateGameText");
        var button = GetTranslation("UpdateGameButton");

        // The button opens the store page, and the final argument is false here, unlike the other
        // popups.
        View.Show(title, message, button, OnUpdateClientRequiredPopupClose, false);
    }

    public void HandleServiceUnavailable(IBaseOperation operation)
    {
        var showProgressHudWhileResend = false;
        // If the HUD was blocking input, it is hidden for the popup and remembered, so it can be
        // shown again while the request is resent.
        if (ProgressHUD.Instance.IsInputBlocked)
        {
            showProgressHudWhileResend = true;
            ProgressHUD.Instance.Hide();
        }
        var title = GetTranslation("ServiceUnavailableTitle");
        var message = GetTranslation("ServiceUnavailableText");
        var button = GetTranslation("ServiceUnavailableButton");
        // The lambda captures this operation and flag, so pressing the button resends this same
        // operation object.
        View.Show(title, message, button, () => ResendRequest(operation, showProgressHudWhileResend), true);
    }

    public void HandleUnauthorizedError()
    {
        Game.RefreshState();
    }

    public void HandleUnkownApiError()
    {
        Game.RefreshState();
    }

    #endregion

    private static string GetTranslation(string key)
    {
        return Loc.GetTranslation("ErrorMessages", key);
    }

    private void OnUpdateClientRequiredPopupClose()
    {
        // A new provider is created on each press to read the store link.
        var gameConfigProvider = new GameConfigProvider();
        Application.OpenURL(gameConfigProvider.StoreLink);
    }

    private void ResendRequest(IBaseOperation operation, bool showProgressHudWhileResend)
    {
        if (showProgressHudWhileResend)
        {
            ProgressHUD.Instance.Show();
        }
        RestClient.ForceSendRequest(operation);
    }
}
