using System;
using Dranera.PocketTroopers.Common;

/// <summary>
/// Extension methods on <see cref="SocialNetworkName"/>.
/// </summary>
public static class SocialNetworkNameUtils
{
    /// <summary>
    /// Gives the server's name of the connection to the social network. LM has no server connection
    /// and throws.
    /// </summary>
    public static SocialConnectionName ToSocialConnectionName(this SocialNetworkName socialNetworkName)
    {
        switch (socialNetworkName)
        {
            case SocialNetworkName.Vk:
                return SocialConnectionName.Vk;
            case SocialNetworkName.Facebook:
                return SocialConnectionName.Facebook;
            case SocialNetworkName.GameCenter:
                return SocialConnectionName.GameCenter;
            case SocialNetworkName.GooglePlay:
                return SocialConnectionName.GooglePlay;
            default:
                throw new ArgumentException(string.Format("There is no social connection for the social network {0}.", socialNetworkName));
        }
    }
}
