/// <summary>
/// A player's ids in the social networks the player connected (empty for the others).
/// </summary>
public sealed class PlayerSocialIdentity
{
    private readonly string vkId;

    private readonly string facebookId;

    private readonly string gameCenterId;

    private readonly string googlePlayId;

    public PlayerSocialIdentity(string vkId, string facebookId, string gameCenterId, string googlePlayId)
    {
        this.vkId = vkId;
        this.facebookId = facebookId;
        this.gameCenterId = gameCenterId;
        this.googlePlayId = googlePlayId;
    }

    /// <summary>
    /// Gets the player's id in a social network, or an empty string.
    /// </summary>
    public string GetUserSocialNetworkId(SocialNetworkName socialNetworkName)
    {
        string id;
        switch (socialNetworkName)
        {
            case SocialNetworkName.Vk:
                id = this.vkId;
                break;
            case SocialNetworkName.Facebook:
                id = this.facebookId;
                break;
            case SocialNetworkName.GameCenter:
                id = this.gameCenterId;
                break;
            case SocialNetworkName.GooglePlay:
                id = this.googlePlayId;
                break;
            default:
                id = null;
                break;
        }

        return id ?? string.Empty;
    }

    /// <summary>
    /// Tells whether one of the player's ids is the given one.
    /// </summary>
    public bool HasId(string socialNetworkId)
    {
        return !string.IsNullOrEmpty(socialNetworkId)
            && (socialNetworkId == this.vkId || socialNetworkId == this.facebookId || socialNetworkId == this.gameCenterId || socialNetworkId == this.googlePlayId);
    }
}
