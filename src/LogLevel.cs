/// <summary>
/// Severity of a log message. The upper-case and the mixed-case names are two spellings of the same
/// levels, so either can be parsed from the server's logging settings.
/// </summary>
public enum LogLevel
{
    Debug = 0,
    DEBUG = Debug,
    Info = 1,
    INFO = Info,
    Warning = 2,
    WARNING = Warning,
    Error = 3,
    ERROR = Error,
    Exception = 4,
    EXCEPTION = Exception
}
