// Stand-in for the game server: the start-up path that tells the client where the web API is.
namespace GameServer
{
    /// <summary>
    /// GET /services/serverurl/{version}: answers the web API's URL, which is this server itself.
    /// </summary>
    public static class StartupRoutes
    {
        /// <summary>Requests larger than this are meant to be sent compressed; the stand-in takes them plain.</summary>
        private const long CompressRequestContentSizeThreshold = long.MaxValue;

        public static void Register(GameServerHost host)
        {
            host.Routes.Add("GET", "/services/serverurl/{version}", request => GetServerUrl(host, request));
        }

        private static ServerResponse GetServerUrl(GameServerHost host, ServerRequest request)
        {
            var data = new ServerUrlData
            {
                Uri = host.BaseUrl,
                IsProduction = false,
                CompressRequestContentSizeThreshold = CompressRequestContentSizeThreshold,
            };
            return ServerResponse.Json(data);
        }
    }
}
