/// <summary>
/// Each written message carries its own level, separate from the level set through SetLogLevel.
/// </summary>
public interface ILogWriter
{
    /// <summary>
    /// Sets the logging level.
    /// </summary>
    /// <param name="logLevel">Logging level.</param>
    void SetLogLevel(LogLevel logLevel);


    /// <summary>
    /// Logs a message with the specified logging level.
    /// </summary>
    /// <param name="logLevel">Logging level.</param>
    /// <param name="condition">Log message.</param>
    /// <param name="stackTrace">Stack trace.</param>
    void WriteLog(LogLevel logLevel, string condition, string stackTrace);
}
