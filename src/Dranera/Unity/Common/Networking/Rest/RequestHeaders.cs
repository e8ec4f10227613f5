namespace Dranera.Unity.Common.Networking.Rest
{
    /// <summary>
    /// Names of the request headers the client sends to the game server.
    /// </summary>
    public static class RequestHeaders
    {
        /// <summary>
        /// Version of the client application.
        /// </summary>
        public const string ClientVersion = "X-Client-Version";

        /// <summary>
        /// Version of the server API the client speaks.
        /// </summary>
        public const string ApiVersion = "X-Api-Version";

        /// <summary>
        /// Authentication token of the logged in player.
        /// </summary>
        public const string Authentication = "X-Auth-Token";

        /// <summary>
        /// HTTP method of a request that is sent as a POST (PUT, PATCH, DELETE).
        /// </summary>
        public const string MethodOverride = "X-HTTP-Method-Override";

        /// <summary>
        /// Encoding of a compressed request body.
        /// </summary>
        public const string ContentEncoding = "Content-Encoding";
    }
}
