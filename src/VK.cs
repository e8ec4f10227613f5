/*
 * Static wrapper over VKBindingAndroid. Each method writes a Debug log under SOCIAL and forwards
 * its arguments to the binding. Only CheckVkAppInstalled and IsLoggedIn return a value, taken
 * straight from the binding; the other calls return nothing here. Initialize takes the app id from
 * the configured credentials, falling back to a constant when that value does not parse.
 */
using UnityEngine;

using Dranera.PocketTroopers;
using Dranera.PocketTroopers.Models;
using Dranera.PocketTroopers.SocialNetworks;
using Dranera.Unity.Common.Core;
using Dranera.Unity.Common.Core.Logging;

public class VK
{
    /// <summary>
    /// Fallback passed to the binding when the configured VkAppId does not parse as an int.
    /// </summary>
    private const int APP_ID = 0;

    /// <summary>
    /// Permission scopes requested at login, passed on in this order.
    /// </summary>
    static readonly string[] Permissions = new []
    {
        "groups",
        "offline",
        "notify"
    };

    public static void Initialize()
    {
        Logger.Log("Initialize Plugin Method Call", "SOCIAL", LogLevel.Debug);
        AppCredentials credentials = ConfigurationManager<AppConfiguration>.Configuration.Credentials;
        int appId;
        // For example, "123" parses to 123. Text such as "abc", or a number outside the int range,
        // falls back to APP_ID.
        if (!int.TryParse(credentials.VkAppId, out appId))
        {
            appId = APP_ID;
        }
        VKBindingAndroid.Initialize(appId);
    }

    public static void Login()
    {
        Logger.Log("Login Method Call", "SOCIAL", LogLevel.Debug);
        VKBindingAndroid.Login(Permissions);
    }

    public static void Logout()
    {
        Logger.Log("Logout Method Call", "SOCIAL", LogLevel.Debug);
        VKBindingAndroid.Logout();
    }

    public static void GetAccessToken()
    {
        Logger.Log("GetAccessToken Method Call", "SOCIAL", LogLevel.Debug);
        VKBindingAndroid.GetAccessToken();
    }

    public static void GetAppFriendsList(VKRequestType requestType)
    {
        Logger.Log(string.Format("GetAppFriendsList Method Call with request type:{0}", requestType), "SOCIAL", LogLevel.Debug);
        // Uses a fixed maxCount of 5000; the overload below lets the caller choose the limit.
        VKBindingAndroid.GetAppFriendsList(requestType, 5000);
    }

    public static void GetAppFriendsList(VKRequestType requestType, int maxCount)
    {
        Logger.Log(string.Format("GetAppFriendsList Method Call with request type:{0} maxCount:{1}", requestType, maxCount), "SOCIAL", LogLevel.Debug);
        VKBindingAndroid.GetAppFriendsList(requestType, maxCount);
    }

    public static void GetUser(int userId)
    {
        // Wraps the single id in a one-element array, so the call logs Count:1 and goes through
        // GetUsers.
        GetUsers(new [] { userId });
    }

    public static void GetUsers(int[] usersIds)
    {
        // usersIds.Length is read for the log, so a null array throws before the binding is
        // called.
        Logger.Log(string.Format("GetUsers Method Call Count:{0}", usersIds.Length), "SOCIAL", LogLevel.Debug);
        VKBindingAndroid.GetUsers(usersIds);
    }

    public static void IsUserMemberOfGroup(int groupId)
    {
        Logger.Log(string.Format("IsUserMemberOfGroup Method Call. GroupID:{0}", groupId), "SOCIAL", LogLevel.Debug);
        VKBindingAndroid.IsUserMemberOfGroup(groupId);
    }

    public static void JoinGroup(int groupId)
    {
        Logger.Log(string.Format("JoinGroup Method Call. GroupID:{0}", groupId), "SOCIAL", LogLevel.Debug);
        VKBindingAndroid.JoinGroup(groupId);
    }

    public static void SendUserRequest(long userId, string text, VKRequestType reqType, string requestUniqueName)
    {
        Logger.Log(string.Format("SendUserRequest {0} with text {1}", userId, text), "SOCIAL", LogLevel.Debug);
        VKBindingAndroid.SendUserRequest(userId, text, reqType, requestUniqueName);
    }

    public static bool CheckVkAppInstalled()
    {
        Logger.Log("CheckVkAppInstalled Method Call", "SOCIAL", LogLevel.Debug);
        return VKBindingAndroid.CheckVkAppInstalled();
    }

    public static bool IsLoggedIn()
    {
        Logger.Log("IsLoggedIn Method Call", "SOCIAL", LogLevel.Debug);
        return VKBindingAndroid.IsLoggedIn();
    }
}
