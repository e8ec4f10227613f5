/// <summary>
/// What a social network gives when the player signs in to it: the player's id there, and what
/// proves the sign-in (in the subclasses).
/// </summary>
public abstract class SocialNetworkAccessData
{
    protected SocialNetworkAccessData(string userId)
    {
        UserId = userId;
    }

    /// <summary>
    /// Gets the player's id in the social network.
    /// </summary>
    public string UserId { get; private set; }
}
