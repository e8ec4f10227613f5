/*
 * Keeps one clock offset from the server, zero until UpdateServerDeltaTime runs, and applies it to
 * client times and remaining-time spans.
 */
namespace Dranera.PocketTroopers
{
    using System;

    public static class ServerTime
    {
        private static TimeSpan serverDeltaTime = TimeSpan.Zero;

        public static DateTime Now 
        { 
            get
            {
                return ConvertToServerTime(DateTime.Now);
            }
        }

        public static DateTime UtcNow
        {
            get
            {
                return ConvertToServerTime(DateTime.UtcNow);
            }
        }

        public static void UpdateServerDeltaTime(DateTime serverUtcTime, TimeSpan rtt)
        {
            // Example: server UTC 12:00:10, client UTC 12:00:00 and rtt 2 s give an offset of 8 s,
            // so UtcNow reads 12:00:08 and a 60 s server countdown becomes 68 s on the client.
            serverDeltaTime = serverUtcTime - DateTime.UtcNow - rtt;
        }

        public static TimeSpan GetServerRemainingTime(TimeSpan clientRemainingTime)
        {
            return clientRemainingTime - serverDeltaTime;
        }

        public static TimeSpan GetClientRemainingTime(TimeSpan serverRemainingTime)
        {
            return serverRemainingTime + serverDeltaTime;
        }

        private static DateTime ConvertToServerTime(DateTime clientTime)
        {
            return clientTime + serverDeltaTime;
        }
    }
}
