namespace Dranera.PocketTroopers.Common
{
    /// <summary>
    /// The server's name of a social network connection; its numeric value is sent to the server.
    /// </summary>
    public enum SocialConnectionName
    {
        Vk = 1,
        Facebook = 2,
        GameCenter = 3,
        GooglePlay = 4
    }
}
