using System;
using System.IO;
using UnityEngine;

/// <summary>
/// 日志输出：把本次运行的日志写到 persistentDataPath/LogOutput/{guid}.txt。
/// guid 标识本次运行，手机端扫码（NetServerQR）时带上它以找到对应日志；远程配置可关闭输出。
/// The one log callback (LogTEST's) hands every message to HandleLog.
/// </summary>
public static class LogOutputHandler
{
    /// <summary>
    /// 本次运行的日志标识
    /// </summary>
    public static readonly string guid = Guid.NewGuid().ToString("N");

    /// <summary>
    /// 为 true 时不再写日志
    /// </summary>
    public static bool IsCloseLogOutput { get; set; }

    private static readonly object writeLock = new object();
    private static readonly string logPath;

    static LogOutputHandler()
    {
        string dir = Path.Combine(Application.persistentDataPath, "LogOutput");
        Directory.CreateDirectory(dir);
        logPath = Path.Combine(dir, guid + ".txt");
    }

    public static void HandleLog(string condition, string stackTrace, LogType type)
    {
        if (IsCloseLogOutput)
        {
            return;
        }
        string line = DateTime.Now.ToString("HH:mm:ss.fff") + " [" + type + "] " + condition + "\n";
        // Stacks are kept only for errors, where they are needed to find the cause.
        if ((type == LogType.Error || type == LogType.Exception) && !string.IsNullOrEmpty(stackTrace))
        {
            line += stackTrace + "\n";
        }
        lock (writeLock)
        {
            File.AppendAllText(logPath, line);
        }
    }
}
