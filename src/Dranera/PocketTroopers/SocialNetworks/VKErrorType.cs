namespace Dranera.PocketTroopers.SocialNetworks
{
    /// <summary>
    /// Kinds of the errors the VK plugin reports.
    /// </summary>
    public enum VKErrorType
    {
        AccessTokenReceiveFailed,
        CantReceiveFriendsList,
        CantReceiveUsers,
        CantGetInfoAboutGroupMembership,
        CantJoinGroup,
        CantSendAppRequest
    }
}
