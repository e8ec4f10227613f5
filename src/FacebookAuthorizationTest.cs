/*
 * Debug panel for the shared Facebook social-network wrapper. Start fetches the persistent
 * singleton instance and subscribes to its error event, which is logged. Once the Facebook SDK
 * reports it is initialized, OnGUI draws buttons that call login, group join, help notification
 * and the native invite popup on that instance. While a user is logged in, it also prints the
 * current access token, its expiry, the app id and the user id.
 */
using UnityEngine;
using Dranera.PocketTroopers;

public class FacebookAuthorizationTest : MonoBehaviour
{
    private string token;
    private FacebookSocialNetwork facebookSocialNetwork;

    private void Start()
    {
        // OnGUI dereferences this field, so the buttons work only after Start has stored the
        // instance.
        this.facebookSocialNetwork = PersistentGenericSingleton<FacebookSocialNetwork>.Instance;
        this.facebookSocialNetwork.ErrorOccurred += FacebookSocialNetwork_ErrorOccurred;
    }

    private void OnGUI()
    {
        if (Facebook.Unity.FB.IsInitialized)
        {
            if (GUI.Button(new Rect(0, 0, 200, 30), "Login"))
            {
                this.facebookSocialNetwork.LogIn();
            }

            if (GUI.Button(new Rect(0, 100, 200, 30), "JoinGroup"))
            {
                this.facebookSocialNetwork.JoinGroup("500000000000001");
            }

            if (GUI.Button(new Rect(0, 150, 200, 30), "NotifyUserAboutHelp"))
            {
                this.facebookSocialNetwork.NotifyUserAboutHelp("100000000000001", "NotifyUserAboutHelp");
            }

            if (GUI.Button(new Rect(0, 200, 200, 30), "ShowNativeInvitePopup"))
            {
                this.facebookSocialNetwork.ShowNativeInvitePopup("Invite title", "ShowNativeInvitePopup text");
            }
        }

        // This is checked separately from IsInitialized, so the labels depend only on the SDK's
        // logged-in state, and CurrentAccessToken is read again on every GUI event while logged
        // in.
        if (Facebook.Unity.FB.IsLoggedIn)
        {
            GUI.Label(new Rect(0, 50, 2000, 30), "Token: " + Facebook.Unity.AccessToken.CurrentAccessToken.TokenString + "  Expire at: " + Facebook.Unity.AccessToken.CurrentAccessToken.ExpirationTime);
            GUI.Label(new Rect(0, 100, 2000, 30), "  Expire at: " + Facebook.Unity.AccessToken.CurrentAccessToken.ExpirationTime);
            GUI.Label(new Rect(0, 150, 2000, 30), "AppId: " + Facebook.Unity.FB.AppId + "  UserId " + Facebook.Unity.AccessToken.CurrentAccessToken.UserId);
        }
    }

    private void FacebookSocialNetwork_ErrorOccurred(SocialNetworkErrorEventArgs args)
    {
        Debug.Log("FacebookSocialNetwork_ErrorOccurred ErrorType: " + args.ErrorType + " Description: " + args.ErrorMessage);
    }
}
