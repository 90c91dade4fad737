using UnityEngine;
using System.IO;
using System.Collections.Generic;


/// <summary>
/// Logger with log levels for individual subjects, writing to a log file and optionally to the console.
/// </summary>
public class LogMgr
{
    public enum LogLevel
    {
        NONE = 0, CRITICAL_ERROR = 1, RELEASE = 2, DEFAULT = 3, DEBUG = 4
    }

    private static FileStream stream;
    private static StreamWriter writer;
    private static Dictionary<string, LogLevel> dictLogLevel = new Dictionary<string, LogLevel>();

    public static bool enableLogging = false;
    public static bool enableLogToConsole = false;

    #region logging
    /// <summary>
    /// Writes a line to the log at the default level, optionally to the console too.
    /// </summary>
    public static void log(string subject, string msg)
    {
        if (!enableLogging)
            return;

        log(LogLevel.DEFAULT, subject, msg);
    }

    /// <summary>
    /// Writes a line to the log if the level is enabled for the subject, optionally to the console too.
    /// Pauses program on critical errors.
    /// </summary>
    public static void log(LogLevel logLevel, string subject, string msg)
    {
        if (!enableLogging)
            return;
        
        if (stream == null)
            createLog(Application.persistentDataPath + "/game.log");

        if ((int)logLevel <= (int)getLogLevel(subject))
            writeLine(subject, msg);

        if (logLevel == LogLevel.CRITICAL_ERROR)
            Debug.Break();
    }

    /// <summary>
    /// Sets the log level of the subject.
    /// </summary>
    public static void setLogLevel(string subject, LogLevel logLevel)
    {
        if (!enableLogging)
            return;

        getLogLevel(subject);
        dictLogLevel[subject] = logLevel;
    }

    /// <summary>
    /// Gets the log level but auto adds a new subject if not found.  New subjects are added as default.
    /// </summary>
    protected static LogLevel getLogLevel(string subject)
    {
        if (!enableLogging)
            return LogLevel.NONE;

        LogLevel level;
        if (!dictLogLevel.TryGetValue(subject, out level))
        {
            level = LogLevel.DEFAULT;
            dictLogLevel.Add(subject, level);
        }
        return level;
    }

    /// <summary>
    /// Creates a log file at the given path.
    /// </summary>
    protected static void createLog(string filePath)
    {
        Debug.Log("creating log file: " + filePath);
        stream = new FileStream(filePath, FileMode.Create, FileAccess.Write, FileShare.Read);
        writer = new StreamWriter(stream);
        writer.AutoFlush = true;
    }

    protected static void writeLine(string subject, string line)
    {
        writer.WriteLine("[" + subject + "] " + line);
        if (enableLogToConsole)
            Debug.Log("[" + subject + "] " + line);
    }
    #endregion logging
}
