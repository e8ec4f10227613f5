/// <summary>
/// What went wrong in a social network; the first kinds match VK's own error kinds in order.
/// </summary>
public enum SocialNetworkErrorType
{
    AccessTokenReceiveFailed,
    CantReceiveFriendsList,
    CantReceiveUsers,
    CantGetInfoAboutGroupMembership,
    CantJoinGroup,
    CantSendAppRequest,
    ApplicationError
}
