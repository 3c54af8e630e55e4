// Stand-in for the Unity engine's Debug, ILogHandler, ILogger/Logger and LogType (engine not shipped): messages go through Debug.unityLogger.logHandler, which by default prints "[Log] message" etc. to standard output.
using System;

namespace UnityEngine
{
    public enum LogType
    {
        Error = 0,
        Assert = 1,
        Warning = 2,
        Log = 3,
        Exception = 4
    }

    public interface ILogHandler
    {
        void LogFormat(LogType logType, Object context, string format, params object[] args);
        void LogException(Exception exception, Object context);
    }

    public interface ILogger : ILogHandler
    {
        ILogHandler logHandler { get; set; }
        bool logEnabled { get; set; }
        LogType filterLogType { get; set; }
        void Log(LogType logType, object message);
        void Log(LogType logType, object message, Object context);
    }

    /// <summary>
    /// Filters by logEnabled and filterLogType (types up to and including filterLogType in the order
    /// Error, Assert, Warning, Log pass; exceptions always pass) and hands the rest to logHandler.
    /// </summary>
    public class Logger : ILogger
    {
        public Logger(ILogHandler logHandler)
        {
            this.logHandler = logHandler;
            logEnabled = true;
            filterLogType = LogType.Log;
        }

        public ILogHandler logHandler { get; set; }
        public bool logEnabled { get; set; }
        public LogType filterLogType { get; set; }

        public bool IsLogTypeAllowed(LogType logType)
        {
            if (!logEnabled)
            {
                return false;
            }
            // With filterLogType set to Exception, every type passes here, since Exception is the
            // highest value; Unity instead lets only exceptions through in that case.
            return logType == LogType.Exception || logType <= filterLogType;
        }

        public void Log(LogType logType, object message)
        {
            Log(logType, message, null);
        }

        public void Log(LogType logType, object message, Object context)
        {
            if (IsLogTypeAllowed(logType) && logHandler != null)
            {
                logHandler.LogFormat(logType, context, "{0}", MessageText(message));
            }
        }

        public void LogFormat(LogType logType, Object context, string format, params object[] args)
        {
            if (IsLogTypeAllowed(logType) && logHandler != null)
            {
                logHandler.LogFormat(logType, context, format, args);
            }
        }

        public void LogException(Exception exception, Object context)
        {
            if (logEnabled && logHandler != null)
            {
                logHandler.LogException(exception, context);
            }
        }

        // Unity prints a null message as "Null".
        static string MessageText(object message)
        {
            return message == null ? "Null" : message.ToString();
        }
    }

    /// <summary>
    /// The default handler: one line per message on Console.Out. Asserts print as errors.
    /// </summary>
    class ConsoleLogHandler : ILogHandler
    {
        /// <summary>
        /// The context argument is ignored and the text goes to Console.Out; Unity's handler writes
        /// to its own console and log and passes the context on so the editor can highlight that
        /// object.
        /// </summary>
        public void LogFormat(LogType logType, Object context, string format, params object[] args)
        {
            string lPrefix;
            switch (logType)
            {
                case LogType.Log: lPrefix = "[Log] "; break;
                case LogType.Warning: lPrefix = "[Warning] "; break;
                case LogType.Exception: lPrefix = "[Exception] "; break;
                default: lPrefix = "[Error] "; break;
            }
            string lText = args == null || args.Length == 0 ? format : string.Format(format, args);
            Console.Out.WriteLine(lPrefix + lText);
        }

        public void LogException(Exception exception, Object context)
        {
            Console.Out.WriteLine("[Exception] " + exception);
        }
    }

    public static class Debug
    {
        static readonly ILogger s_Logger = new Logger(new ConsoleLogHandler());

        public static ILogger unityLogger
        {
            get { return s_Logger; }
        }

        // For EngineLoop.Reset: the logger prints every level to the console again.
        internal static void ResetLogger()
        {
            s_Logger.logHandler = new ConsoleLogHandler();
            s_Logger.logEnabled = true;
            s_Logger.filterLogType = LogType.Log;
        }

        public static void Log(object message)
        {
            s_Logger.Log(LogType.Log, message, null);
        }


        public static void LogFormat(string format, params object[] args)
        {
            s_Logger.LogFormat(LogType.Log, null, format, args);
        }

        public static void LogWarning(object message)
        {
            s_Logger.Log(LogType.Warning, message, null);
        }

        public static void LogWarning(object message, Object context)
        {
            s_Logger.Log(LogType.Warning, message, context);
        }


        public static void LogError(object message)
        {
            s_Logger.Log(LogType.Error, message, null);
        }

        public static void LogError(object message, Object context)
        {
            s_Logger.Log(LogType.Error, message, context);
        }


        public static void LogException(Exception exception)
        {
            s_Logger.LogException(exception, null);
        }

        /// <summary>
        /// Calls always run here; in Unity, both Assert overloads are Conditional on
        /// UNITY_ASSERTIONS, so builds without that symbol drop the calls.
        /// </summary>
        public static void Assert(bool condition)
        {
            if (!condition)
            {
                s_Logger.Log(LogType.Assert, "Assertion failed", null);
            }
        }

        public static void Assert(bool condition, object message)
        {
            if (!condition)
            {
                s_Logger.Log(LogType.Assert, message, null);
            }
        }

        /// <summary>Pauses the editor in Unity; a player (and this stand-in) carries on.</summary>
        public static void Break()
        {
        }
    }
}
