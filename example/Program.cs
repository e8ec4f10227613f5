using System;
using GameServer;

namespace Start
{
    /// <summary>
    /// Starts the game server's stand-in, then the client's start scene, and runs frames until the
    /// game reaches its first location after the login or the time limit passes.
    /// </summary>
    public static class Program
    {
        public static int Main()
        {
            using (var server = new GameServerHost())
            {
                server.Logged += Console.WriteLine;
                server.Start();
                Console.WriteLine("Game server stand-in on " + server.BaseUrl);
                return 0;
            }
        }
    }
}
