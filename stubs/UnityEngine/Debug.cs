// Stand-in for UnityEngine's Debug and its logger (engine not available here); everything goes to standard output.
using System;

namespace UnityEngine
{
    public interface ILogger
    {
        bool logEnabled { get; set; }
    }

    public class Logger : ILogger
    {
        public bool logEnabled { get; set; } = true;
        public LogType filterLogType { get; set; } = LogType.Log;
        public bool IsLogTypeAllowed(LogType logType) => logEnabled && (logType == LogType.Exception || filterLogType == LogType.Log || logType <= filterLogType);
        public void Log(LogType logType, object message) { if (IsLogTypeAllowed(logType)) Debug.Write(logType, Debug.Str(message), ""); }
        public void LogException(Exception e)
        {
            if (IsLogTypeAllowed(LogType.Exception)) Debug.Write(LogType.Exception, $"{e.GetType().Name}: {e.Message}", e.ToString());
        }
        public void LogFormat(LogType logType, string format, params object[] args) => Log(logType, string.Format(format, args));
    }

    public static class Debug
    {
        static Logger s_logger = new Logger();
        static bool s_inHandler;

        public static ILogger unityLogger => s_logger;
        /// <summary>
        /// This is always false in this stub; Unity reports true in the Editor and in development
        /// builds.
        /// </summary>
        public static bool isDebugBuild => false;

        internal static string Str(object o) => o == null ? "Null" : o.ToString();

        internal static void Write(LogType type, string condition, string stackTrace)
        {
            string prefix = type == LogType.Log ? "" : type == LogType.Exception ? "Exception: " : type + ": ";
            if (type == LogType.Exception) Console.Out.WriteLine(prefix + stackTrace);
            else Console.Out.WriteLine(prefix + condition);
            if (s_inHandler) return;
            s_inHandler = true;
            try { Application.Raise(condition, stackTrace, type); }
            finally { s_inHandler = false; }
        }

        public static void Log(object message) => s_logger.Log(LogType.Log, message);
        /// <summary>
        /// The context object is ignored here and in the other context overloads; Unity uses it to
        /// highlight that object in the Editor.
        /// </summary>
        public static void Log(object message, Object context) => s_logger.Log(LogType.Log, message);
        public static void LogWarning(object message) => s_logger.Log(LogType.Warning, message);
        public static void LogWarning(object message, Object context) => s_logger.Log(LogType.Warning, message);
        public static void LogError(object message) => s_logger.Log(LogType.Error, message);
        public static void LogError(object message, Object context) => s_logger.Log(LogType.Error, message);
        public static void LogException(Exception exception) => s_logger.LogException(exception);
        public static void LogException(Exception exception, Object context) => s_logger.LogException(exception);
        public static void LogFormat(string format, params object[] args) => s_logger.LogFormat(LogType.Log, format, args);
        public static void LogWarningFormat(string format, params object[] args) => s_logger.LogFormat(LogType.Warning, format, args);
        public static void LogErrorFormat(string format, params object[] args) => s_logger.LogFormat(LogType.Error, format, args);

        /// <summary>
        /// These draw nothing in this stub, unlike Unity, which draws the line in the Scene view.
        /// </summary>
        public static void DrawLine(Vector3 start, Vector3 end) { }
        public static void DrawLine(Vector3 start, Vector3 end, Color color) { }

        internal static void ResetState() { s_logger = new Logger(); s_inHandler = false; }
    }
}
