// Stand-in for the game server: the error answers the client's operations read.
namespace GameServer
{
    /// <summary>Error answers.</summary>
    public static class ServerErrors
    {
        public static ServerResponse Internal(string message)
        {
            return new ServerResponse(500, ServerJson.Serialize(message));
        }
    }
}
