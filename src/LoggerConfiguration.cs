using System;
using System.Collections.Generic;

/// <summary>
/// Settings of <see cref="Logger"/>: the least level that is written and the log groups (tags)
/// whose debug and info messages are written.
/// </summary>
public sealed class LoggerConfiguration
{
    #region Fields

    private readonly HashSet<string> logGroups = new HashSet<string>(StringComparer.OrdinalIgnoreCase);

    #endregion

    #region Constructors and Destructors

    /// <summary>
    /// Initializes a new instance of the <see cref="LoggerConfiguration"/> class that writes every
    /// level of every group.
    /// </summary>
    public LoggerConfiguration()
    {
        MinDebugLevel = LogLevel.Debug;
    }

    #endregion

    #region Public Properties

    /// <summary>
    /// Gets or sets the least level that is written; messages below it are dropped.
    /// </summary>
    public LogLevel MinDebugLevel { get; set; }

    #endregion

    #region Public Methods and Operators

    /// <summary>
    /// Replaces the log groups whose messages are written. A null or empty list writes every group.
    /// </summary>
    /// <param name="groups">Names of the groups (the tags) to write.</param>
    public void UpdateLogGroups(IEnumerable<string> groups)
    {
        logGroups.Clear();
        if (groups == null)
        {
            return;
        }

        foreach (var group in groups)
        {
            if (!string.IsNullOrEmpty(group))
            {
                logGroups.Add(group);
            }
        }
    }

    /// <summary>
    /// Tells whether a message of the given level and tag is written. Warnings and errors are
    /// written whatever their group is; debug and info messages only when their group is enabled.
    /// </summary>
    /// <param name="level">Level of the message.</param>
    /// <param name="tag">Tag (group) of the message, may be null.</param>
    /// <returns>true when the message is written.</returns>
    public bool IsEnabled(LogLevel level, string tag)
    {
        if (!level.IsGreaterThenOrEqual(MinDebugLevel))
        {
            return false;
        }

        if (level.IsGreaterThenOrEqual(LogLevel.Warning) || logGroups.Count == 0)
        {
            return true;
        }

        return logGroups.Contains(tag ?? Logger.LogNames.Ungrouped);
    }

    #endregion
}
