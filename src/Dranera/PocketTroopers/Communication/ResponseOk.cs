using System;

namespace Dranera.PocketTroopers.Communication
{
    /// <summary>
    /// A successful answer of the game server. Every answer carries the server's time, which the
    /// client uses to keep its timers in step with the server.
    /// </summary>
    public class ResponseOk
    {
        /// <summary>
        /// The server's UTC time when it answered.
        /// </summary>
        public DateTime ServerTime { get; set; }
    }
}
