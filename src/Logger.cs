using System;
using UnityEngine;

/// <summary>
/// The game's logger. Every message gets the local time, its level and its tag (log group) and is
/// written through the engine's <see cref="Debug"/> log, where <see cref="BugReporter"/> picks it
/// up for the log file.
/// </summary>
public static class Logger
{
    #region Fields

    private static readonly LoggerConfiguration Configuration = new LoggerConfiguration();

    #endregion

    #region Public Properties

    /// <summary>
    /// Gets the logger settings: the least written level and the enabled log groups.
    /// </summary>
    public static LoggerConfiguration LoggerConfiguration
    {
        get { return Configuration; }
    }

    #endregion

    #region Public Methods and Operators

    /// <summary>
    /// Logs a debug message.
    /// </summary>
    /// <param name="message">Text of the message.</param>
    /// <param name="tag">Tag (log group) of the message; null means ungrouped.</param>
    /// <param name="layer">Nesting depth of the message; each layer indents it by two spaces.</param>
    public static void Log(string message, string tag = null, int layer = 0)
    {
        Write(LogLevel.Debug, message, tag, layer);
    }

    /// <summary>
    /// Logs a message of the given level.
    /// </summary>
    /// <param name="message">Text of the message.</param>
    /// <param name="tag">Tag (log group) of the message.</param>
    /// <param name="logLevel">Level of the message.</param>
    public static void Log(string message, string tag, LogLevel logLevel)
    {
        Write(logLevel, message, tag, 0);
    }

    /// <summary>
    /// Logs a debug message about a game feature, tagged with the feature's name.
    /// </summary>
    public static void Log(string message, FeatureType feature)
    {
        Write(LogLevel.Debug, message, feature.ToString().ToUpperInvariant(), 0);
    }

    /// <summary>
    /// Logs a categorized message: the category is the tag, a high priority makes it an info
    /// message, otherwise it is a debug message.
    /// </summary>
    public static void Log(string message, LogCategory category, LogPriority priority)
    {
        var logLevel = priority == LogPriority.HIGH ? LogLevel.Info : LogLevel.Debug;
        Write(logLevel, message, category.ToString(), 0);
    }

    /// <summary>
    /// Logs a tutorial message: the group is the tag; the DebugOnly channel is debug output.
    /// </summary>
    public static void Log(string message, Tutorial.LogGroups group, Tutorial.LogChannels channel)
    {
        Write(LogLevel.Debug, message, group.ToString().ToUpperInvariant(), 0);
    }

    /// <summary>
    /// Logs a warning.
    /// </summary>
    /// <param name="message">Text of the message.</param>
    /// <param name="tag">Tag (log group) of the message; null means ungrouped.</param>
    public static void LogWarning(string message, string tag = null)
    {
        Write(LogLevel.Warning, message, tag, 0);
    }

    /// <summary>
    /// Logs an error.
    /// </summary>
    /// <param name="message">Text of the message.</param>
    /// <param name="tag">Tag (log group) of the message; null means ungrouped.</param>
    public static void LogError(string message, string tag = null)
    {
        Write(LogLevel.Error, message, tag, 0);
    }

    #endregion

    #region Methods

    private static void Write(LogLevel logLevel, string message, string tag, int layer)
    {
        if (!Configuration.IsEnabled(logLevel, tag))
        {
            return;
        }

        var text = string.Format(
            "{0} [{1}] [{2}] {3}{4}",
            DateTime.Now.ToLongTimeString(),
            logLevel.ToString().ToUpperInvariant(),
            tag ?? LogNames.Ungrouped,
            new string(' ', Math.Max(layer, 0) * 2),
            message);

        if (logLevel.IsGreaterThenOrEqual(LogLevel.Error))
        {
            Debug.LogError(text);
        }
        else if (logLevel.IsGreaterThenOrEqual(LogLevel.Warning))
        {
            Debug.LogWarning(text);
        }
        else
        {
            Debug.Log(text);
        }
    }

    #endregion

    #region Nested type: LogNames

    /// <summary>
    /// Names of the log groups that have no tag class of their own.
    /// </summary>
    public static class LogNames
    {
        public const string Ungrouped = "UNGROUPED";

        public const string Tutorial = "TUTORIAL";
    }

    #endregion
}
