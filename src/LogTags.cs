/// <summary>
/// Tags (log groups) of the engine library's and the game's log messages.
/// </summary>
public static class LogTags
{
    public const string NETWORKING = "NETWORKING";

    public const string PURCHASE = "PURCHASE";

    public const string UI = "UI";

    public const string PUSH_NOTIFICATIONS = "PUSH_NOTIFICATIONS";
}
