/// <summary>
/// Priority of a categorized message: low priority messages are debug output, high priority ones
/// are logged as information.
/// </summary>
public enum LogPriority
{
    LOW,
    MEDIUM,
    HIGH
}
