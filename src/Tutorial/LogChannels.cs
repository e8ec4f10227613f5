namespace Tutorial
{
    /// <summary>
    /// Channel a tutorial message is written to: DebugOnly messages are debug-level output.
    /// </summary>
    public enum LogChannels
    {
        DebugOnly
    }
}
