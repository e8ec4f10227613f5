namespace Dranera.PocketTroopers.Common
{
    /// <summary>
    /// Logger of the shared game library: it writes to the client's log, so its messages are
    /// configured and filtered as those of <see cref="global::Logger"/>.
    /// </summary>
    public static class Logger
    {
        /// <summary>
        /// Logs a debug message.
        /// </summary>
        public static void Log(string message, string tag = null, int layer = 0)
        {
            global::Logger.Log(message, tag, layer);
        }

        /// <summary>
        /// Logs a message of the given level.
        /// </summary>
        public static void Log(string message, string tag, LogLevel logLevel)
        {
            global::Logger.Log(message, tag, logLevel);
        }

        /// <summary>
        /// Logs a warning.
        /// </summary>
        public static void LogWarning(string message, string tag = null)
        {
            global::Logger.LogWarning(message, tag);
        }

        /// <summary>
        /// Logs an error.
        /// </summary>
        public static void LogError(string message, string tag = null)
        {
            global::Logger.LogError(message, tag);
        }
    }
}
