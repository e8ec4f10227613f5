/// <summary>
/// A user of a social network: the player, or one of the player's friends there.
/// </summary>
public sealed class SocialNetworkUser
{
    public SocialNetworkUser(string id)
    {
        Id = id;
    }

    public SocialNetworkUser(string id, string firstName, string lastName, string avatarUrl)
        : this(id)
    {
        FirstName = firstName;
        LastName = lastName;
        AvatarURL = avatarUrl;
    }

    /// <summary>
    /// Gets the user's id in the social network.
    /// </summary>
    public string Id { get; private set; }

    public string FirstName { get; set; }

    public string LastName { get; set; }

    /// <summary>
    /// Gets or sets the address of the user's picture.
    /// </summary>
    public string AvatarURL { get; set; }
}
