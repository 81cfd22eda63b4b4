/*
 * Static helpers that pick a log level and hand the message to one of two swappable ILogger sinks.
 * The main sink defaults to LoggerUnity and the thread sink to ThreadLoggerUnity. Every public
 * logging and assert method is Conditional on SKY_DEBUG, so without that symbol the calls and
 * their argument expressions are compiled out. UnityLog and FormatToText do the formatting, and
 * both turn a formatting failure into text instead of throwing.
 */
using System;
using System.Text;
using System.Diagnostics;

namespace SKY
{
    public interface ILogger
    {
        void Log(Util.LogType type, string format, params object[] args);
    }

    public class Util
    {
        public enum LogType
        {
            Log,
            Error,
            Warning
        }

        /// <summary>
        /// Shared buffer reused by UnityLog; each call empties it by setting Length to 0 before
        /// writing.
        /// </summary>
        private static StringBuilder _unityLog = new StringBuilder();

        public static void UnityLog(Util.LogType type, string format, params object[] args)
        {
            _unityLog.Length = 0;
            // Game time with two decimals, so a Time.time of 3.14159 gives "[3.14]".
            _unityLog.AppendFormat("[{0:F2}]", UnityEngine.Time.time);

            // With no arguments the format is appended raw, so braces in a plain message are never
            // parsed.
            if (args != null && args.Length > 0)
            {
                try
                {
                    _unityLog.AppendFormat(format, args);
                }
                catch (Exception e)
                {
                    // A bad format or too few arguments is logged as text holding the original
                    // format and the exception, rather than thrown.
                    _unityLog.AppendFormat("字符串[{0}]格式化异常:{1}", format, e);
                }
            }
            else
            {
                _unityLog.Append(format);
            }

            switch (type)
            {
                case Util.LogType.Log:
                    UnityEngine.Debug.Log(_unityLog.ToString());
                    break;
                case Util.LogType.Error:
                    UnityEngine.Debug.LogError(_unityLog.ToString());
                    break;
                case Util.LogType.Warning:
                    UnityEngine.Debug.LogWarning(_unityLog.ToString());
                    break;
            }
        }

        /// <summary>
        /// The setters below replace these sinks without a null check.
        /// </summary>
        static ILogger _logger = new LoggerUnity();
        static ILogger _loggerThread = new ThreadLoggerUnity();

        public static ILogger logger
        {
            get { return _logger; }
            set { _logger = value; }
        }

        public static ILogger loggerThread
        {
            get { return _loggerThread; }
            set { _loggerThread = value; }
        }

        /// <summary>
        /// A call such as Log("text", LogType.Error) binds here, because a LogType argument matches
        /// more specifically than params object[].
        /// </summary>
        [Conditional("SKY_DEBUG")]
        public static void Log(string message, Util.LogType type)
        {
            _logger.Log(type, message);
        }

        [Conditional("SKY_DEBUG")]
        public static void Log(Exception e, string text, LogType type = LogType.Error)
        {
            // Text, a space and the exception message come first; the level defaults to Error.
            var sb = new StringBuilder();
            sb.Append(text);
            sb.Append(" ");
            sb.Append(e.Message);
            // Exception data, when present, is appended as Key/Value pairs; a null value is
            // appended as nothing.
            if (e.Data.Count <= 0)
            {
                Log(sb.ToString(), type);
                return;
            }
            // Each Data entry adds " Key:k Value:v", so a single entry id=7 ends the message with
            // " Key:id Value:7]".
            sb.Append(" 额外信息:[");
            var ie = e.Data.GetEnumerator();
            while (ie.MoveNext())
            {
                var d = ie.Entry;
                sb.Append(" Key:");
                sb.Append(d.Key.ToString());
                sb.Append(" Value:");
                sb.Append(d.Value);
            }
            sb.Append("]");
            Log(sb.ToString(), type);
        }

        [Conditional("SKY_DEBUG")]
        public static void ThreadLog(Util.LogType logType, string format, params object[] args)
        {
            _loggerThread.Log(logType, format, args);
        }

        [Conditional("SKY_DEBUG")]
        public static void Log(string format, params object[] args)
        {
            _logger.Log(Util.LogType.Log, format, args);
        }
        [Conditional("SKY_DEBUG")]
        public static void LogError(string format, params object[] args)
        {
            _logger.Log(Util.LogType.Error, format, args);
        }
        [Conditional("SKY_DEBUG")]
        public static void LogWarning(string format, params object[] args)
        {
            _logger.Log(Util.LogType.Warning, format, args);
        }

        [Conditional("SKY_DEBUG")]
        public static void LogError(string message)
        {
            // An empty args array, not null, reaches the sink, so LoggerUnity appends the message
            // raw while ThreadLoggerUnity still runs it through string.Format.
            _logger.Log(Util.LogType.Error, message);
        }
        [Conditional("SKY_DEBUG")]
        public static void LogWarning(string message)
        {
            _logger.Log(Util.LogType.Warning, message);
        }
        [Conditional("SKY_DEBUG")]
        public static void Log(string message)
        {
            _logger.Log(Util.LogType.Log, message);
        }

        [Conditional("SKY_DEBUG")]
        public static void AssertLog(Boolean comparison, Func<string> errorDetail = null)
        {
            // errorDetail is invoked only on failure, so a passing check never builds the detail
            // string; Debug.Break then pauses the editor.
            if (!comparison)
            {
                if (errorDetail != null) Util.LogError(errorDetail());
                UnityEngine.Debug.Break();
            }
        }

        [Conditional("SKY_DEBUG")]
        public static void AssertLog(bool condition, string format, params object[] args)
        {
            if (!condition)
            {
                Util.LogError(format, args);
                UnityEngine.Debug.Break();
            }
        }

        [Conditional("SKY_DEBUG")]
        public static void Assert(bool condition)
        {
            if (!condition)
            {
                // Unlike AssertLog, this throws and does not pause the editor.
                throw new Exception("AssertException");
            }
        }

        [Conditional("SKY_DEBUG")]
        public static void Assert(bool condition, string format, params object[] args)
        {
            if (!condition)
            {
                throw new Exception(FormatToText(format, args));
            }
        }

        public static string FormatToText(string format, params object[] args)
        {
            string str;
            // Only null args skip formatting; an empty array still goes through string.Format, so
            // ("a{0}", 5) gives "a5" while a lone "{" with no arguments hits the fallback.
            if (args == null)
                return format;
            try
            {
                str = string.Format(format, args);
            }
            catch (Exception e)
            {
                str = string.Format("字符串[{0}]格式化异常:{1}", format, e);
            }
            return str;
        }
    }
}
