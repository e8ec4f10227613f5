/*
 * Unity component that turns string results from the VK side into typed C# events. Success
 * handlers deserialize JSON with JSONSerializer and raise the matching event. Failure handlers
 * wrap the raw error string in VKErrorEventArgs with a VKErrorType and raise ErrorOccurred. Start
 * renames the GameObject to VKEventListener and creates the serializer, so results must not arrive
 * before Start has run.
 */
using System;
using System.Collections.Generic;
using System.Globalization;

using UnityEngine;

using Newtonsoft.Json;

using Dranera.PocketTroopers.Models;
using Dranera.PocketTroopers.SocialNetworks;
using Dranera.Unity.Common.Core.Utils;

public class VKEventListener : MonoBehaviour
{
    public event Action<OAuthSocialNetworkAccessData> AccessTokenReceived;

    public event Action<VKFriendsResponse> FriendsReceived;

    public event Action<VKUser[]> UsersReceived;

    public event Action<VKGroupMemberEventArgs> IsGroupMemberReceived;

    public event Action<VKGroupMemberEventArgs> GroupJoined;

    public event Action<VKErrorEventArgs> ErrorOccurred;

    private JSONSerializer serializer;

    private void Start()
    {
        // Uses the runtime type name, so the object is always called VKEventListener, whatever it
        // was called in the scene.
        gameObject.name = GetType().Name;
        serializer = new JSONSerializer();        
    }

    protected void VKReceivedToken(string tokenInfo)
    {
        var tokenObj = serializer.Deserialize<VKAccessToken>(tokenInfo);
        // Formats the id with the invariant culture, so the string does not depend on the device
        // locale.
        OnAccessTokenReceived(new OAuthSocialNetworkAccessData(tokenObj.AccessToken, tokenObj.UserId.ToString(CultureInfo.InvariantCulture)));
    }

    protected void VKFailedToReceiveToken(string error)
    {
        OnErrorOccurred(new VKErrorEventArgs(VKErrorType.AccessTokenReceiveFailed, error));
    }

    protected void VKAppsFriendsListReceived(string result)
    {
        // Decodes the result in two passes; see VKFriendsResponseDTO.
        VKFriendsResponse response = DeserializeFriendsListResponse(result);        
        OnAppFriendsReceived(response);
    }

    protected void VKAppsFriendsListFailedToReceive(string error)
    {
        OnErrorOccurred(new VKErrorEventArgs(VKErrorType.CantReceiveFriendsList, error));
    }

    protected void VKUsersReceived(string result)
    {
        var users = serializer.Deserialize<VKUser[]>(result);
        OnUsersReceived(users);
    }

    protected void VKUsersFailedToReceive(string error)
    {
        OnErrorOccurred(new VKErrorEventArgs(VKErrorType.CantReceiveUsers, error));
    }

    protected void VKGroupIsMember(string result)
    {
        VKGroupMemberEventArgs response = serializer.Deserialize<VKGroupMemberEventArgs>(result);
        OnIsGroupMemberReceived(response);
    }

    protected void VKGroupIsMemberError(string error)
    {
        OnErrorOccurred(new VKErrorEventArgs(VKErrorType.CantGetInfoAboutGroupMembership, error));
    }

    protected void VKGroupJoined(string result)
    {
        VKGroupMemberEventArgs response = serializer.Deserialize<VKGroupMemberEventArgs>(result);
        OnGroupJoined(response);
    }

    protected void VKGroupFailedToJoin(string error)
    {
        OnErrorOccurred(new VKErrorEventArgs(VKErrorType.CantJoinGroup, error));
    }

    protected void VKRequestError(string error)
    {
        OnErrorOccurred(new VKErrorEventArgs(VKErrorType.CantSendAppRequest, error));
    }

    private VKFriendsResponse DeserializeFriendsListResponse(string result)
    {
        VKFriendsResponseDTO responseDto = serializer.Deserialize<VKFriendsResponseDTO>(result);
        List<VKUser> users = serializer.Deserialize<List<VKUser>>(responseDto.UsersJson);        
        return new VKFriendsResponse(users, responseDto.RequestType);
    }

    /// <summary>
    /// Each On… raiser copies the delegate into a local before the null check, so an unsubscribe
    /// between the check and the call cannot leave a null to invoke.
    /// </summary>
    private void OnAccessTokenReceived(OAuthSocialNetworkAccessData token)
    {
        Action<OAuthSocialNetworkAccessData> handler = AccessTokenReceived;
        if (handler != null)
        {
            handler(token);
        }
    }

    private void OnAppFriendsReceived(VKFriendsResponse response)
    {
        Action<VKFriendsResponse> handler = FriendsReceived;
        if (handler != null)
        {
            handler(response);
        }
    }

    private void OnUsersReceived(VKUser[] users)
    {
        Action<VKUser[]> handler = UsersReceived;
        if (handler != null)
        {
            handler(users);
        }
    }

    private void OnErrorOccurred(VKErrorEventArgs e)
    {
        Action<VKErrorEventArgs> handler = ErrorOccurred;
        if (handler != null)
        {
            handler(e);
        }
    }

    private void OnIsGroupMemberReceived(VKGroupMemberEventArgs e)
    {
        Action<VKGroupMemberEventArgs> handler = IsGroupMemberReceived;
        if (handler != null)
        {
            handler(e);
        }
    }

    private void OnGroupJoined(VKGroupMemberEventArgs e)
    {
        Action<VKGroupMemberEventArgs> handler = GroupJoined;
        if (handler != null)
        {
            handler(e);
        }
    }
}

/// <summary>
/// JSON shape of the token result. Only AccessToken and UserId are read, and UserId becomes the id
/// string in the access data.
/// </summary>
public class VKAccessToken
{
    public string AccessToken { get; set; }

    public int UserId { get; set; }

    public string Secret { get; set; }

    public bool HTTPSRequired { get; set; }
}

/// <summary>
/// Properties are set only by the constructor. It carries the request type so listeners can tell
/// which friends request a list answers.
/// </summary>
public class VKFriendsResponse
{
    public VKFriendsResponse(IList<VKUser> vkUsers, VKRequestType requestType)
    {
        VKUsers = vkUsers;
        RequestType = requestType;
    }

    public IList<VKUser> VKUsers { get; private set; }
    
    public VKRequestType RequestType { get; private set; }
}

/// <summary>
/// The friends result is double-encoded. The outer object holds the request type plus the user list
/// as a JSON string in usersJson, which DeserializeFriendsListResponse decodes in a second pass.
/// </summary>
public class VKFriendsResponseDTO
{
    [JsonProperty("requestType")]
    public VKRequestType RequestType { get; set; }

    [JsonProperty("usersJson")]
    public string UsersJson { get; set; }
}

/// <summary>
/// Maps VK's id, first_name, last_name and photo_100 fields onto these properties.
/// </summary>
public class VKUser
{
    [JsonProperty("id")]
    public long Id { get; set; }

    [JsonProperty("first_name")]
    public string FirstName { get; set; }

    [JsonProperty("last_name")]
    public string LastName { get; set; }

    [JsonProperty("photo_100")]
    public string AvatarURL { get; set; }
}

/// <summary>
/// Passed to ErrorOccurred. ErrorDescription holds the raw string from the failure handler,
/// unchanged.
/// </summary>
public class VKErrorEventArgs : EventArgs
{
    public VKErrorEventArgs(VKErrorType errorType, string errorDescription)
    {
        ErrorType = errorType;
        ErrorDescription = errorDescription;
    }

    public VKErrorType ErrorType { get; private set; }

    public string ErrorDescription { get; private set; }
}

/// <summary>
/// Shared by the membership-check and join results. Unlike VKUser, it has no JsonProperty names, so
/// keys map through the serializer's defaults.
/// </summary>
public class VKGroupMemberEventArgs
{
    public int GroupId { get; set; }

    public bool IsMember { get; set; }
}
