/*
 * Immutable description of one social network group, with its id, display name, picture, link,
 * owning network and background colour, all set once through the constructor.
 */
using UnityEngine;

public sealed class SocialNetworkGroupInfo
{
    /// <summary>
    /// Arguments are stored without checks, so null or empty strings pass through unchanged.
    /// </summary>
    public SocialNetworkGroupInfo(string id, string name, string pictureName, string url, SocialNetworkName socialNetworkName, Color backgroundColor)
    {
        Id = id;
        Name = name;
        PictureName = pictureName;
        Url = url;
        SocialNetworkName = socialNetworkName;
        BackgroundColor = backgroundColor;
    }

    public string Id { get; private set; }

    public string Name { get; private set; }

    public string PictureName { get; private set; }

    public string Url { get; private set; }

    public Color BackgroundColor { get; private set; }

    public SocialNetworkName SocialNetworkName { get; private set; }
}
