using UnityEngine;

/// <summary>
/// Comparison and conversion helpers for <see cref="LogLevel"/>.
/// </summary>
public static class LogLevelExtensions
{
    /// <summary>
    /// Returns true when the level is at least as severe as the other one.
    /// </summary>
    public static bool IsGreaterThenOrEqual(this LogLevel logLevel, LogLevel other)
    {
        return (int)logLevel >= (int)other;
    }

    /// <summary>
    /// Maps an engine log type to the level of the message: plain logs are Info, asserts count as
    /// errors.
    /// </summary>
    public static LogLevel ToLogLevel(this LogType logType)
    {
        switch (logType)
        {
            case LogType.Warning:
                return LogLevel.Warning;
            case LogType.Error:
            case LogType.Assert:
                return LogLevel.Error;
            case LogType.Exception:
                return LogLevel.Exception;
            default:
                return LogLevel.Info;
        }
    }
}
