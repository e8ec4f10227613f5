/// <summary>
/// Logs which screen is being viewed, by name.
/// </summary>
public interface IScreenLogger
{
    void LogScreen(string screenName);
}
