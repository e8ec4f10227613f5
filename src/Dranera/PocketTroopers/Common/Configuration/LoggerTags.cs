namespace Dranera.PocketTroopers.Common.Configuration
{
    /// <summary>
    /// Tags of log messages.
    /// </summary>
    public static class LoggerTags
    {
        public const string SKILLS = "SKILLS";

        public const string UI = "UI";
    }
}
