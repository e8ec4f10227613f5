using UnityEngine;

/// <summary>
/// Defines whether the log should be logged.
/// </summary>
public class LogCollapser
{
    #region Member variables

    /// <summary>
    /// The last logged message.
    /// </summary>
    private string lastLog = string.Empty;

    /// <summary>
    /// The number of frame at which the last log was logged.
    /// </summary>
    private int lastLogFrameCount = -1;

    #endregion

    #region Public methods

    /// <summary>
    /// Determines whether the current log is a new log.
    /// </summary>
    /// <param name="msg">
    /// Message which should be logged.
    /// </param>
    /// <returns>
    /// True if the log will be logged, otherwise false.
    /// </returns>
    public bool IsNewLog(string msg)
    {
        // Get difference in number of frames.
        bool isNewFrame = (Time.frameCount - this.lastLogFrameCount) > 1;

        // Specify if current log is similar to last log.
        bool areTheSameLogs = !isNewFrame && this.lastLog.Equals(msg);

        // The state is updated on every call, so a message only counts as repeated if it matches
        // the message logged immediately before it.
        this.lastLogFrameCount = Time.frameCount;
        this.lastLog = msg;

        // Returns false only for the same text as the previous call when that call was in this
        // frame or the one before. The first call is always true, since the frame starts at -1.
        return !areTheSameLogs;
    }

    #endregion
}
