using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;

/// <summary>
/// Helpers shared by the game's scripts.
/// </summary>
public static class Utils
{
    public enum LogType
    {
        Log,
        Warning,
        Error,
    }

    /// <summary>
    /// Appends the message to log.txt under persistentDataPath and, when print is set, to Unity's log.
    /// </summary>
    public static void WriteLog(string msg, LogType type = LogType.Log, bool print = true)
    {
        string line = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + " [" + type + "] " + msg + Environment.NewLine;
        try
        {
            Directory.CreateDirectory(Application.persistentDataPath);
            File.AppendAllText(Path.Combine(Application.persistentDataPath, "log.txt"), line);
        }
        catch (IOException)
        {
        }
        if (print)
        {
            if (type == LogType.Error)
                Debug.LogError(msg);
            else if (type == LogType.Warning)
                Debug.LogWarning(msg);
            else
                Debug.Log(msg);
        }
    }

    /// <summary>
    /// Lower-case hex MD5 of the bytes, the form the patch lists carry.
    /// </summary>
    public static string GetMD5HashFromByte(byte[] data)
    {
        using (MD5 md5 = MD5.Create())
        {
            StringBuilder sb = new StringBuilder();
            foreach (byte b in md5.ComputeHash(data))
            {
                sb.Append(b.ToString("x2"));
            }
            return sb.ToString();
        }
    }

    public static string GetMD5HashFromFile(string fileName)
    {
        return GetMD5HashFromByte(File.ReadAllBytes(fileName));
    }
}
