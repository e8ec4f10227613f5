namespace Dranera.PocketTroopers.Common.Configuration
{
    /// <summary>
    /// Tags (log groups) of the messages of the skills and the UI views.
    /// </summary>
    public static class LoggerTags
    {
        public const string SKILLS = "SKILLS";

        public const string UI = "UI";
    }
}
