/*
 * Start sets the singleton, opens this session's error file, registers the threaded log callback
 * and schedules SendLog one second later. LogCount starts at the number of .txt files, the current
 * one included. Empty files and each HTTP 200 reply decrement it, and once it reaches one or
 * below, ClearLog deletes every listed file except the current session's. OnDestroy closes the
 * file and unregisters the callback.
 */
using At.Networking;
using System;
using System.IO;
using System.Text;
using UnityEngine;

/// <summary>
/// Writes error-level messages of this session to a timestamped file under GameLog, and uploads
/// earlier sessions' files on start. Its log callback also hands every message to LogOutputHandler.
/// </summary>
public class LogTEST : MonoBehaviour
{
    private FileInfo fileInfoError;

    /// <summary>
    /// Held open for the whole session, and each error-level callback appends to it.
    /// </summary>
    private FileStream writerError;

    private UTF8Encoding encoding;

    private static LogTEST instance = null;

    public static LogTEST Instance
    {
        get
        {
            return instance;
        }
    }

    private FileInfo[] files;
    private int LogCount;
    private string content = string.Empty;
    /// <summary>
    /// Name of this session's file. SendLog and ClearLog compare against it so the file being
    /// written is not uploaded or deleted.
    /// </summary>
    private string LogTestname = string.Empty;

    void Start()
    {
        instance = this;

        init();

        Invoke("SendLog", 1f);
    }

    public void init()
    {
        string path = Application.persistentDataPath + "/GameLog";
        if (!Directory.Exists(path))
        {
            Directory.CreateDirectory(path);
        }
        encoding = new UTF8Encoding();

        // Fields are not zero-padded, so minute 5 appears as 5, not 05.
        LogTestname = DateTime.Now.Month + "_" + DateTime.Now.Day + "_" + DateTime.Now.Hour + "_" + DateTime.Now.Minute + "_" + DateTime.Now.Second + "_Error.txt";
        fileInfoError = new FileInfo(path + "/" + DateTime.Now.Month + "_" + DateTime.Now.Day + "_" + DateTime.Now.Hour + "_" + DateTime.Now.Minute + "_" + DateTime.Now.Second + "_Error.txt");
        // OpenOrCreate does not truncate, so deleting first keeps a same-second restart from
        // writing over old content.
        if (fileInfoError.Exists) fileInfoError.Delete();
        // FileShare.Read lets other readers open the file while it is held here.
        writerError = fileInfoError.Open(FileMode.OpenOrCreate, FileAccess.ReadWrite, FileShare.Read);

        // The threaded variant delivers messages logged from any thread.
        Application.RegisterLogCallbackThreaded(LogCallback);
    }


    private void LogCallback(string condition, string stackTrace, LogType type)
    {
        LogOutputHandler.HandleLog(condition, stackTrace, type);
        string message = type.ToString() + ": " + System.DateTime.Now + "\n\r" + "condition: " + condition + "\n\r" + "stackTrace: " + stackTrace + "\n\r" + "--------------------------------------" + "\n\r";
        // Every type reaches LogOutputHandler first, but only Error, Assert and Exception are
        // written to the file.
        if (type != LogType.Warning && type != LogType.Log)
        {
            writerError.Write(encoding.GetBytes(message), 0, encoding.GetByteCount(message));
            // Flushing after each entry puts it on disk at once instead of waiting for Close.
            writerError.Flush();
        }
    }

    void OnDestroy()
    {
        if (writerError != null)
        {
            writerError.Close();
            Application.RegisterLogCallbackThreaded(null);
        }
    }
    public void SendLog()
    {
        // Metadata goes on the shared request object before any upload starts.
        MyUnityWebRequest.Instance.m_UpLogData.logType = "exception";
        MyUnityWebRequest.Instance.m_UpLogData.appChannel = GameManager.Ins.PlatformData;
        MyUnityWebRequest.Instance.m_UpLogData.appVersion = Application.version;
        MyUnityWebRequest.Instance.m_UpLogData.deviceId = SystemInfo.deviceUniqueIdentifier;
        MyUnityWebRequest.Instance.m_UpLogData.osVersion = string.Empty;
        MyUnityWebRequest.Instance.m_UpLogData.remark = string.Empty;


        DirectoryInfo fatherDir = new DirectoryInfo(Application.persistentDataPath + "/GameLog");

        Debug.Log(fatherDir.Exists);
        if (!fatherDir.Exists)
            return;

        files = fatherDir.GetFiles("*.txt");

        Debug.Log("files count :" + files.Length);
        LogCount = files.Length;
        for (int i = 0; i < files.Length; i++)
        {
            Debug.Log(files[i].Name);
            // Skips the file still being written this session.
            if (LogTestname != files[i].Name)
            {
                FileStream fs = new FileStream(Application.persistentDataPath + "/GameLog/" + files[i].Name, FileMode.Open, FileAccess.Read);
                fs.Seek(0, SeekOrigin.Begin);
                Debug.Log("数据大小：" + fs.Length);
                long cc = fs.Length;
                byte[] buff = new byte[fs.Length];
                fs.Read(buff, 0, (int)fs.Length);
                fs.Close();
                fs.Dispose();
                fs = null;
                // Empty files are not sent, but the count still drops so the clearing threshold
                // can be reached.
                if (cc <= 0)
                {
                    LogCount--;
                }
                else
                {
                    MyUnityWebRequest.Instance.UpDataLogFiles(buff, files[i].Name, "0", UpdateFile_Recv_LogicName);
                }
            }
        }
    }


    public void ClearLog()
    {
        for (int i = 0; i < files.Length; i++)
        {
            if (LogTestname != files[i].Name)
            {
                files[i].Delete();
            }
        }
        Debug.Log("清空所有log");
    }

    public void UpdateFile_Recv_LogicName(UnityEngine.Networking.UnityWebRequest wr)
    {
        Debug.Log(wr.url + "____" + wr.responseCode + "____" + wr.downloadHandler.text);
        // A failed upload keeps LogCount above one, so this path deletes nothing and the files
        // remain for the next start.
        if (wr.responseCode == 200)
        {
            Debug.Log("日志上报成功");
            LogCount--;
            // Example: the current file plus two non-empty old files gives 3; two successes bring
            // it to 1 and trigger ClearLog.
            if (LogCount <= 1)
            {
                ClearLog();
            }
        }
        else
        {
            Debug.LogError("日志上报失败!!!!!!!!!!!!!!");
        }
    }
}
