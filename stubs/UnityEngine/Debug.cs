// Stand-in for Unity's engine (an engine is not rebuilt): Debug logging to the console and to Application's log events.
using System;
using System.Diagnostics;

namespace UnityEngine
{
    public static class Debug
    {
        private static readonly object consoleLock = new object();

        public static bool isDebugBuild
        {
            // Always true here; Unity gives false in non-development player builds.
            get { return true; }
        }

        private static void Write(LogType type, string message, string stackTrace)
        {
            lock (consoleLock)
            {
                if (type == LogType.Log)
                {
                    Console.Out.WriteLine(message);
                }
                else
                {
                    Console.Error.WriteLine(type + ": " + message);
                }
            }
            Application.RaiseLog(message, stackTrace, type);
        }

        private static string Caller()
        {
            return new StackTrace(2, false).ToString();
        }

        private static string Text(object message)
        {
            return message == null ? "Null" : message.ToString();
        }

        public static void Log(object message)
        {
            Write(LogType.Log, Text(message), Caller());
        }

        /// <summary>
        /// context is ignored here; Unity's Editor console highlights it.
        /// </summary>
        public static void Log(object message, Object context)
        {
            Write(LogType.Log, Text(message), Caller());
        }

        public static void LogFormat(string format, params object[] args)
        {
            Write(LogType.Log, string.Format(format, args), Caller());
        }

        public static void LogWarning(object message)
        {
            Write(LogType.Warning, Text(message), Caller());
        }

        public static void LogWarning(object message, Object context)
        {
            Write(LogType.Warning, Text(message), Caller());
        }

        public static void LogWarningFormat(string format, params object[] args)
        {
            Write(LogType.Warning, string.Format(format, args), Caller());
        }

        public static void LogError(object message)
        {
            Write(LogType.Error, Text(message), Caller());
        }

        public static void LogError(object message, Object context)
        {
            Write(LogType.Error, Text(message), Caller());
        }

        public static void LogErrorFormat(string format, params object[] args)
        {
            Write(LogType.Error, string.Format(format, args), Caller());
        }

        public static void LogException(Exception exception)
        {
            Write(LogType.Exception, exception.GetType().Name + ": " + exception.Message, exception.StackTrace ?? "");
        }

        public static void LogException(Exception exception, Object context)
        {
            LogException(exception);
        }
    }
}
