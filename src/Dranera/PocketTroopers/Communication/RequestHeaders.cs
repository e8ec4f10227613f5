namespace Dranera.PocketTroopers.Communication
{
    /// <summary>
    /// The names of the HTTP headers that the game server reads.
    /// </summary>
    public static class RequestHeaders
    {
        /// <summary>
        /// The version of the client.
        /// </summary>
        public const string ClientVersion = "Client-Version";

        /// <summary>
        /// The version of the server API the client speaks.
        /// </summary>
        public const string ApiVersion = "Api-Version";

        /// <summary>
        /// The token that the login or registration gave the player.
        /// </summary>
        public const string Authentication = "Authentication";
    }
}
