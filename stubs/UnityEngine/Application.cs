// Stand-in for Unity's engine (an engine is not rebuilt): Application paths, version, platform, Quit and the log events.
using System;
using System.IO;

namespace UnityEngine
{
    public enum RuntimePlatform
    {
        OSXEditor = 0,
        OSXPlayer = 1,
        WindowsPlayer = 2,
        WindowsEditor = 7,
        IPhonePlayer = 8,
        Android = 11,
        LinuxPlayer = 13,
        LinuxEditor = 16
    }

    public enum LogType
    {
        Error = 0,
        Assert = 1,
        Warning = 2,
        Log = 3,
        Exception = 4
    }

    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);

        public static event LogCallback logMessageReceived;

        public static event LogCallback logMessageReceivedThreaded;

        // StreamingAssets beside the running program unless UNITY_STREAMING_ASSETS names another folder.
        public static string streamingAssetsPath
        {
            get
            {
                string path = Environment.GetEnvironmentVariable("UNITY_STREAMING_ASSETS");
                if (string.IsNullOrEmpty(path))
                {
                    path = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "StreamingAssets");
                }
                return path.Replace('\\', '/').TrimEnd('/');
            }
        }

        public static string persistentDataPath
        {
            get
            {
                string path = Environment.GetEnvironmentVariable("UNITY_PERSISTENT_DATA");
                if (string.IsNullOrEmpty(path))
                {
                    string home = Environment.GetFolderPath(Environment.SpecialFolder.UserProfile);
                    // Only productName is used, on every platform, where a Unity player on Linux
                    // puts this under .config/unity3d/companyName/productName.
                    path = Path.Combine(Path.Combine(Path.Combine(home, ".config"), "unity3d"), productName);
                }
                Directory.CreateDirectory(path);
                return path.Replace('\\', '/').TrimEnd('/');
            }
        }

        public static string dataPath
        {
            get { return AppDomain.CurrentDomain.BaseDirectory.Replace('\\', '/').TrimEnd('/'); }
        }

        public static string temporaryCachePath
        {
            get
            {
                string path = Path.Combine(Path.GetTempPath(), productName);
                Directory.CreateDirectory(path);
                return path.Replace('\\', '/');
            }
        }

        public static string version
        {
            get
            {
                string v = Environment.GetEnvironmentVariable("UNITY_APP_VERSION");
                return string.IsNullOrEmpty(v) ? "1.0.0" : v;
            }
        }

        public static string productName
        {
            get { return "DalreNo"; }
        }

        public static string companyName
        {
            get { return "DalreNo"; }
        }

        public static RuntimePlatform platform
        {
            get
            {
                switch (Environment.OSVersion.Platform)
                {
                    case PlatformID.Unix:
                        return Directory.Exists("/System/Library") ? RuntimePlatform.OSXPlayer : RuntimePlatform.LinuxPlayer;
                    case PlatformID.MacOSX:
                        return RuntimePlatform.OSXPlayer;
                    default:
                        return RuntimePlatform.WindowsPlayer;
                }
            }
        }

        public static bool isEditor
        {
            get { return false; }
        }

        public static bool isPlaying
        {
            get { return true; }
        }

        public static bool runInBackground { get; set; }

        public static int targetFrameRate { get; set; } = -1;

        public static void Quit()
        {
            Host.QuitRequested = true;
        }

        // Granted unless the host says otherwise (Host.UserAuthorized); the answer is ready at once.
        public static AsyncOperation RequestUserAuthorization(UserAuthorization mode)
        {
            AsyncOperation op = new AsyncOperation();
            op.MarkDone();
            return op;
        }

        public static bool HasUserAuthorization(UserAuthorization mode)
        {
            // The mode is ignored and one flag answers for all, where Unity tracks webcam and
            // microphone authorization separately.
            return Host.UserAuthorized;
        }

        internal static void RaiseLog(string condition, string stackTrace, LogType type)
        {
            LogCallback threaded = logMessageReceivedThreaded;
            if (threaded != null)
            {
                threaded(condition, stackTrace, type);
            }
            LogCallback main = logMessageReceived;
            if (main != null && Engine.IsMainThread)
            {
                main(condition, stackTrace, type);
            }
        }
    }
}
