/// <summary>
/// The sign-in of an OAuth social network (VK, Facebook, Google Play): an access token.
/// </summary>
public sealed class OAuthSocialNetworkAccessData : SocialNetworkAccessData
{
    public OAuthSocialNetworkAccessData(string accessToken, string userId)
        : base(userId)
    {
        AccessToken = accessToken;
    }

    public string AccessToken { get; private set; }
}
