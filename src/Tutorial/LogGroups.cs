namespace Tutorial
{
    /// <summary>
    /// Log group of the tutorial's messages; the name is the tag the message is logged under.
    /// </summary>
    public enum LogGroups
    {
        Tutorial
    }
}
