/*
 * Every named ILog filters against the one process-wide Level and passes to Write. Write appends
 * one formatted line per call to a single file under a lock. The file path is fixed the first time
 * it is read, and AddTimeStampToLogFileName can switch it at any point. The LogError overloads
 * write at ERROR without checking Level.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace Zentevik.GALNENIA.SpeechExec.Internal.Logging
{
    /// <summary>
    /// Writes the log of every module into one file under the user's folder
    /// (%APPDATA%\Zentevik Speech\SpeechExec\Logging). The level comes from the
    /// environment variable SPEECHEXEC_LOG_LEVEL (Debug, Info, Warn, Error, Off); default Info.
    /// </summary>
    public static class Logger
    {
        /// <summary>
        /// Guards the logger cache, the path and each file append, so lines from threads of this
        /// process do not interleave.
        /// </summary>
        private static readonly object s_lock = new object();
        private static readonly Dictionary<string, ILog> s_loggers = new Dictionary<string, ILog>();
        /// <summary>
        /// Null until LogFilePath is first read. Writes made after AddTimeStampToLogFileName
        /// replaces it go to the new file.
        /// </summary>
        private static string s_logFilePath;

        /// <summary>
        /// Read from the environment once, at type initialization. Setting it later affects every
        /// existing ILog, because FileLog checks Level on each call.
        /// </summary>
        public static LogLevel Level { get; set; } = ReadLevel();

        public static string LogFolder
        {
            get
            {
                return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "Zentevik Speech", "SpeechExec", "Logging");
            }
        }

        public static string LogFilePath
        {
            get
            {
                lock (s_lock)
                {
                    if (s_logFilePath == null)
                        s_logFilePath = Path.Combine(LogFolder, "SpeechExec.log");
                    return s_logFilePath;
                }
            }
        }

        public static ILog GetLogger(string name)
        {
            lock (s_lock)
            {
                ILog log;
                // A null name is cached under the empty string, so GetLogger(null) and
                // GetLogger("") return the same instance. Each name gets one FileLog.
                if (!s_loggers.TryGetValue(name ?? string.Empty, out log))
                {
                    log = new FileLog(name ?? string.Empty);
                    s_loggers[name ?? string.Empty] = log;
                }
                return log;
            }
        }

        /// <summary>Gives the log file of this process a name with the start time, so that processes don't share one file.</summary>
        public static void AddTimeStampToLogFileName()
        {
            lock (s_lock)
            {
                // Uses the time of this call plus the process id, so two processes that set this
                // in the same second still get separate files.
                s_logFilePath = Path.Combine(LogFolder, string.Format("SpeechExec_{0:yyyyMMdd_HHmmss}_{1}.log", DateTime.Now, System.Diagnostics.Process.GetCurrentProcess().Id));
            }
        }

        public static void LogError(string message)
        {
            Write("ERROR", "Logger", message);
        }

        public static void LogError(Exception exception)
        {
            Write("ERROR", "Logger", ExceptionManagement.ExceptionManager.ExceptionString(exception));
        }

        public static void LogError(string message, Exception exception)
        {
            Write("ERROR", "Logger", message + Environment.NewLine + ExceptionManagement.ExceptionManager.ExceptionString(exception));
        }

        internal static void Write(string level, string module, object message)
        {
            try
            {
                lock (s_lock)
                {
                    string path = LogFilePath;
                    // Creates the folder on each write, so logging still works if the folder was
                    // removed; the call does nothing when the folder exists.
                    Directory.CreateDirectory(Path.GetDirectoryName(path));
                    // Each line holds a millisecond timestamp, the managed thread id in brackets,
                    // the level padded to five characters so "INFO " lines up with "ERROR", the
                    // module, and the message.
                    File.AppendAllText(path, string.Format("{0:yyyy-MM-dd HH:mm:ss.fff} [{1}] {2,-5} {3} - {4}{5}",
                        DateTime.Now, System.Threading.Thread.CurrentThread.ManagedThreadId, level, module, message, Environment.NewLine));
                }
            }
            catch
            {
                // logging never breaks the caller
            }
        }

        private static LogLevel ReadLevel()
        {
            LogLevel level;
            string text = Environment.GetEnvironmentVariable("SPEECHEXEC_LOG_LEVEL");
            // Parsing ignores case, so "warn" works, and numeric text such as "2" gives Warn.
            // Empty or unrecognized text falls back to Info.
            if (!string.IsNullOrEmpty(text) && Enum.TryParse(text, true, out level))
                return level;
            return LogLevel.Info;
        }

        private sealed class FileLog : ILog
        {
            private readonly string m_name;

            public FileLog(string name)
            {
                m_name = name;
            }

            public bool IsDebugEnabled { get { return Level <= LogLevel.Debug; } }
            public bool IsInfoEnabled { get { return Level <= LogLevel.Info; } }
            public bool IsWarnEnabled { get { return Level <= LogLevel.Warn; } }
            public bool IsErrorEnabled { get { return Level <= LogLevel.Error; } }
            /// <summary>
            /// Usage entries share the Info threshold, so they are written at Debug or Info and
            /// dropped at Warn and above.
            /// </summary>
            public bool IsUsageLogEnabled { get { return Level <= LogLevel.Info; } }

            public void Debug(object message) { if (IsDebugEnabled) Write("DEBUG", m_name, message); }
            public void Info(object message) { if (IsInfoEnabled) Write("INFO", m_name, message); }
            public void Warn(object message) { if (IsWarnEnabled) Write("WARN", m_name, message); }
            public void Error(object message) { if (IsErrorEnabled) Write("ERROR", m_name, message); }
            /// <summary>
            /// Fatal has no Is…Enabled flag; only Level Off suppresses it.
            /// </summary>
            public void Fatal(object message) { if (Level <= LogLevel.Fatal) Write("FATAL", m_name, message); }
            public void UsageLog(object message) { if (IsUsageLogEnabled) Write("USAGE", m_name, message); }
        }
    }
}
