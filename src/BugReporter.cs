/*
 * Forwards each Unity log message to local and remote writer arrays after converting its LogType
 * to a LogLevel. Initialize must run first, because it subscribes the handler and fills both
 * arrays, which are null until then. Only one local writer, a FileLogWriter, is created, and the
 * remote array is empty, so SetRemoteLogLevel changes nothing.
 */
using UnityEngine;

public static class BugReporter
{
    private static ILogWriter[] localReporters;
    private static ILogWriter[] remoteReporters;

    public static void Initialize(LogLevel localLogLevel, LogLevel remoteLogLevel)
    {
        // Calling Initialize a second time adds the handler again, so each message would then be
        // written twice.
        Application.logMessageReceived += LogHandler;

        var fileReporter = new FileLogWriter();
        localReporters = new ILogWriter[] { fileReporter };
        remoteReporters = new ILogWriter[0];

        SetLocalLogLevel(localLogLevel);
        SetRemoteLogLevel(remoteLogLevel);
    }

    public static void SetLocalLogLevel(LogLevel logLevel)
    {
        foreach (var localReporter in localReporters)
        {
            localReporter.SetLogLevel(logLevel);
        }
    }

    public static void SetRemoteLogLevel(LogLevel logLevel)
    {
        foreach (var remoteReporter in remoteReporters)
        {
            remoteReporter.SetLogLevel(logLevel);
        }
    }

    private static void ReportLog(string logString, string stackTrace, LogLevel logLevel)
    {
        foreach (var localReporter in localReporters)
        {
            localReporter.WriteLog(logLevel, logString, stackTrace);
        }

        foreach (var remoteReporter in remoteReporters)
        {
            remoteReporter.WriteLog(logLevel, logString, stackTrace);
        }
    }

    private static void LogHandler(string logString, string stackTrace, LogType type)
    {
        var logLevel = type.ToLogLevel();
        ReportLog(logString, stackTrace, logLevel);
    }
}
