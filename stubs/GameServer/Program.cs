// Stand-in for the game server: the console entry that runs it until Enter is pressed.
using System;

namespace GameServer
{
    public static class Program
    {
        public static void Main()
        {
            using (var host = new GameServerHost())
            {
                host.Logged += Console.WriteLine;
                host.Start();
                Console.WriteLine("Game server stand-in listening on " + host.BaseUrl + " (Enter stops it)");
                Console.ReadLine();
            }
        }
    }
}
