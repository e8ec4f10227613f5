/*
 * Appends log entries to log.txt under Application.persistentDataPath and skips any entry below
 * the current minimum level. When a writer is constructed, the file is deleted if it was created
 * three or more days earlier. Exception entries also carry the stack trace and, during a battle,
 * the current battle serialized to JSON.
 */
using System;
using System.IO;
using Dranera.PocketTroopers;
using UnityEngine;

public class FileLogWriter : ILogWriter
{
    private const int DaysToExpire = 3;

    private readonly string path;

    private LogLevel minLogLevel;

    /// <summary>
    /// The parameterless constructor starts at LogLevel.Error, which SetLogLevel can replace later.
    /// </summary>
    public FileLogWriter()
        : this(LogLevel.Error)
    {
    }

    public FileLogWriter(LogLevel minLogLevel)
    {
        this.minLogLevel = minLogLevel;
        path = string.Format("{0}/{1}", Application.persistentDataPath, "log.txt");

        CheckNeedToDeleteLogFile();
    }

    public void SetLogLevel(LogLevel logLevel)
    {
        minLogLevel = logLevel;
    }

    public void WriteLog(LogLevel logLevel, string condition, string stackTrace)
    {
        if (logLevel.IsGreaterThenOrEqual(minLogLevel))
        {
            // The file is opened, appended to and closed for each entry, so every entry is on disk
            // once WriteLog returns.
            using (var writer = File.AppendText(path))
            {
                var log = logLevel == LogLevel.Exception
                    ? string.Format("===== {0} (UTC) =====\n{1}: {2} \n {3}\nBattleData: {4} \n\n", ServerTime.UtcNow, logLevel, GetConditionWithoutTime(condition), stackTrace, GetBattleData())
                    : string.Format("===== {0} (UTC) =====\n{1}:\n{2} \n\n", ServerTime.UtcNow, logLevel, GetConditionWithoutTime(condition));
                writer.Write(log);
            }
        }
    }

    private void CheckNeedToDeleteLogFile()
    {
        var fileInfo = new FileInfo(path);

        // Compares local times: with the 3-day limit, a file created 72 or more hours ago is
        // removed.
        if (fileInfo.Exists && DateTime.Now - fileInfo.CreationTime >= TimeSpan.FromDays(DaysToExpire))
        {
            fileInfo.Delete();
        }
    }

    private string GetConditionWithoutTime(string condition)
    {
        // Strips the current local time text from the message. For example, "Error at 14:05:09"
        // logged during that same second becomes "Error at ". A null or empty message becomes
        // "N/A".
        var currentTime = DateTime.Now.ToLongTimeString();

        if (!string.IsNullOrEmpty(condition))
        {
            if (condition.Contains(currentTime))
            {
                return condition.Replace(currentTime, string.Empty);
            }
            else
            {
                return condition;
            }
        }
        else
        {
            return "N/A";
        }
    }

    private string GetBattleData()
    {
        if (GameContext.Game != null && GameContext.Game.CurrentLocation != null && GameContext.Game.CurrentLocation is BattleLocation)
        {
            var battleLocation = GameContext.Game.CurrentLocation as BattleLocation;
            var jsonSerializer = new JSONSerializer();
            return jsonSerializer.Serialize(battleLocation.Battle);
        }
        else
        {
            return "N/A";
        }
    }
}
