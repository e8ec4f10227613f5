namespace Dranera.PocketTroopers.Common
{
    /// <summary>
    /// Tags (log groups) of the shared game library's messages; the same tags as the client's
    /// <see cref="global::LogTags"/>.
    /// </summary>
    public static class LogTags
    {
        public const string NETWORKING = global::LogTags.NETWORKING;

        public const string PURCHASE = global::LogTags.PURCHASE;

        public const string UI = global::LogTags.UI;

        public const string PUSH_NOTIFICATIONS = global::LogTags.PUSH_NOTIFICATIONS;
    }
}
