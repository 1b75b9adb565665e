/*
 * Routes this module's log calls to a logger named after its assembly and adds a one-time startup
 * banner. The static constructor builds the banner from the entry assembly's name and version, the
 * OS and the display scaling, and any failure there leaves the banner empty. Most writers check
 * that the logger exists and that its level is enabled, write the banner on first use through a
 * shared flag, and then log. When module logging is off, error methods fall back to
 * Logger.LogError, while debug, info, usage and warning messages are dropped.
 */
using System;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Diagnostics.CodeAnalysis;
using Zentevik.GALNENIA.SpeechExec.Internal;
using Zentevik.GALNENIA.SpeechExec.Internal.Logging;
using Zentevik.GALNENIA.SpeechExec.Internal.ExceptionManagement;
using Zentevik.GALNENIA.SpeechExec.Internal.SELogging;

namespace Zentevik.GALNENIA.SpeechExec {
    /// <summary>
    /// Module specific implementation of Trace.
    /// </summary>
    [ExcludeFromCodeCoverage]
    internal class Trace {
        /// <summary>
        /// Methods that use it check for null first, so a missing logger silences them instead of
        /// throwing.
        /// </summary>
        private static ILog ModuleLogger = null;
        /// <summary>
        /// Startup banner; it stays empty when there is no entry assembly or when building it
        /// throws.
        /// </summary>
        private static string m_sStartupInfo = "";

        static Trace() {

            ModuleLogger = Logger.GetLogger(typeof(Trace).Assembly.GetName().Name);

            // Any failure while reading assembly, OS or DPI details is swallowed, so type
            // initialization does not fail on it and logging still works, only without a banner.
            try {
                Assembly entryAssembly = Assembly.GetEntryAssembly();
                // GetEntryAssembly returns null when the process was started from unmanaged code,
                // and the banner then stays empty.
                if (entryAssembly != null) {
                    AssemblyName assemblyName = entryAssembly.GetName();
                    // The DPI scale factor is shown as a truncated percentage, e.g. 1.25 gives
                    // 125%; GetSensitiveInformation adds nothing between the OS and DPI lines.
                    m_sStartupInfo =
                        Environment.NewLine
                            + "*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-"
                            + Environment.NewLine
                            + "Entry assembly: "
                            + assemblyName.Name
                            + Environment.NewLine
                            + "File version  : "
                            + assemblyName.Version
                            + $"{Environment.NewLine}OS            : {Environment.OSVersion}, {OSFriendlyNameHelper.FriendlyName}"
                            + GetSensitiveInformation()
                            + $"{Environment.NewLine}DPI scaling   : {(int)(DpiHelper.GetScaleFactor()*100)}%"
                            + Environment.NewLine
                            + "*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-"
                            + "\n";
                }
            } catch {
            }
        }

        private static string GetSensitiveInformation() {
            // there is no sensitive information
            return "";
        }

        /// <summary>
        /// Info level; the banner is written before the first message so that it comes ahead of it
        /// in the log.
        /// </summary>
        internal static void Log(string message) {
            if (ModuleLogger != null && ModuleLogger.IsInfoEnabled) {
                innerLogStartupInfo();
                innerLogInfo(message);
            }
        }

        /// <summary>
        /// CallerMemberName makes the compiler fill in the calling method's name, giving lines like
        /// "Save - message".
        /// </summary>
        internal static void LogC(string message, [CallerMemberName] string functionName = "") {
            if (ModuleLogger != null && ModuleLogger.IsInfoEnabled) {
                innerLogStartupInfo();
                innerLogInfo(functionName + " - " + message);
            }
        }

        /// <summary>
        /// The value is formatted by string interpolation, so a null value prints as empty text.
        /// </summary>
        internal static void LogCWithReturnValuePrefix<T>(T message, [CallerMemberName] string functionName = "") {
            if (ModuleLogger != null && ModuleLogger.IsInfoEnabled) {
                innerLogStartupInfo();
                innerLogInfo($"{functionName} return value: {message}");
            }
        }

        /// <summary>
        /// Debug-level twin of LogCWithReturnValuePrefix.
        /// </summary>
        internal static void LogDebugCWithReturnValuePrefix<T>(T message, [CallerMemberName] string functionName = "") {
            if (ModuleLogger != null && ModuleLogger.IsDebugEnabled) {
                innerLogStartupInfo();
                innerLogDebug($"{functionName} return value: {message}");
            }
        }

        /// <summary>
        /// The flag lives in StartupTimeLogFlag, not in this class; it is set before writing, so a
        /// failed write is not retried.
        /// </summary>
        private static void innerLogStartupInfo() {
            //DevLogs flood - Startup assembly info should be fetched and logged only once per process.
            if (StartupTimeLogFlag.AssemblyInfoHasBeenLogged) {
                return;
            }

            //anchor - once variable will ensure data is sent to log file once
            // per process using this logging method of SpeechExec core
            StartupTimeLogFlag.AssemblyInfoHasBeenLogged = true;
            if (ModuleLogger != null) {
                ModuleLogger.Fatal(m_sStartupInfo);
            }
        }

        private static void innerLogInfo(string message) {
            if (ModuleLogger != null) {
                ModuleLogger.Info(message);
            }
        }

        private static void innerLogDebug(string message) {
            if (ModuleLogger != null) {
                ModuleLogger.Debug(message);
            }
        }

        /// <summary>
        /// Usage entries have their own enable switch, independent of the Info level.
        /// </summary>
        internal static void LogUsage(string message) {
            if (ModuleLogger != null && ModuleLogger.IsUsageLogEnabled) {
                innerLogStartupInfo();
                ModuleLogger.UsageLog(message);
            }
        }

        /// <summary>
        /// Reports only the Info level; debug or error logging may still be active when this
        /// returns false.
        /// </summary>
        internal static bool IsLogEnabled() {
            if ((ModuleLogger == null) || !ModuleLogger.IsInfoEnabled) {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Unlike the other writers, warnings never trigger the startup banner.
        /// </summary>
        internal static void LogWarning(string message) {
            if (ModuleLogger != null && ModuleLogger.IsWarnEnabled) {
                ModuleLogger.Warn(message);
            }
        }

        /// <summary>
        /// A null exception logs a placeholder message and no exception details.
        /// </summary>
        internal static void LogErrorC(Exception exception, [CallerMemberName] string functionName = "") {
            LogErrorC(exception?.Message ?? "<no error message provided>", exception, functionName);
        }

        /// <summary>
        /// When error logging is off or the logger is missing, only the message reaches
        /// Logger.LogError; the function name and exception details are dropped.
        /// </summary>
        internal static void LogErrorC(string message, Exception exception = null, [CallerMemberName] string functionName = "") {
            if (ModuleLogger != null && ModuleLogger.IsErrorEnabled) {
                innerLogStartupInfo();
                ModuleLogger.Error(functionName + " - " + message);
                if (exception != null) {
                    ModuleLogger.Error(ExceptionManager.ExceptionString(exception));
                }
            } else {
                //if there's no logger created, always print the message to console (trace) at least
                Logger.LogError(message);
            }
        }
        
        /// <summary>
        /// Same as LogErrorC, but without the function-name prefix.
        /// </summary>
        internal static void LogError(string message, Exception exception = null) {
            if (ModuleLogger != null && ModuleLogger.IsErrorEnabled) {
                innerLogStartupInfo();
                ModuleLogger.Error(message);
                if (exception != null) {
                    ModuleLogger.Error(ExceptionManager.ExceptionString(exception));
                }
            } else {
                //if there's no logger created, always print the message to console (trace) at least
                Logger.LogError(message);
            }
        }

        internal static void LogError(string message) {
            if (ModuleLogger != null && ModuleLogger.IsErrorEnabled) {
                innerLogStartupInfo();
                ModuleLogger.Error(message);
            } else {
                //if there's no logger created, always print the message to console (trace) at least
                Logger.LogError(message);
            }
        }

        internal static bool IsLogErrorEnabled() {
            if ((ModuleLogger == null) || !ModuleLogger.IsErrorEnabled) {
                return false;
            }
            return true;
        }

        /// <summary>
        /// The fallback hands the whole exception to Logger.LogError instead of only a message.
        /// </summary>
        internal static void LogError(Exception ex) {
            if (ModuleLogger != null && ModuleLogger.IsErrorEnabled) {
                innerLogStartupInfo();
                ModuleLogger.Error(ExceptionManager.ExceptionString(ex));
            } else {
                Logger.LogError(ex);
            }
        }

        /// <summary>
        /// A format string that does not match its arguments is reported on the console and the
        /// entry is logged with empty arguments; a null format counts as empty, and logger failures
        /// on the entry line are swallowed.
        /// </summary>
        internal static void LogEnter(string ClassName, string functionName, string argumentFormat, params object[] args) {
            if (ModuleLogger != null && ModuleLogger.IsDebugEnabled) {
                innerLogStartupInfo();
                string text = "";
                try {
                    text = string.Format(argumentFormat ?? "", args);
                } catch (Exception e) {
                    Console.WriteLine(e.ToString());
                }
                try {
                    ModuleLogger.Debug(ClassName + "." + functionName + "(" + text + ")");
                } catch {
                }
            }
        }

        /// <summary>
        /// Called with no arguments, ClassName is empty, so the entry reads "." plus the caller
        /// name; from the Entities constructor, which calls it this way, the name is ".ctor" and
        /// the line reads "..ctor()".
        /// </summary>
        internal static void LogEnterC(string loggedParameterInfo = "", string ClassName = "", [CallerMemberName] string functionName = "") {
            if (ModuleLogger != null && ModuleLogger.IsDebugEnabled) {
                innerLogStartupInfo();
                try {
                    ModuleLogger.Debug(ClassName + "." + functionName + "(" + loggedParameterInfo + ")");
                } catch {
                }
            }
        }

        internal static void LogEnter(string ClassName, string functionName) {
            if (ModuleLogger != null && ModuleLogger.IsDebugEnabled) {
                innerLogStartupInfo();
                ModuleLogger.Debug(ClassName + "." + functionName + "()");
            }
        }

        /// <summary>
        /// Same formatting rules as LogEnter, but the whole write sits in one try, so any failure
        /// after the banner step is swallowed.
        /// </summary>
        internal static void LogReturn(string ClassName, string functionName, string argumentFormat = null, params object[] args) {

            if (ModuleLogger != null && ModuleLogger.IsDebugEnabled) {
                innerLogStartupInfo();
                try {

                    string text = "";
                    try {
                        text = string.Format(argumentFormat ?? "", args);
                    } catch (Exception e) {
                        Console.WriteLine(e.ToString());
                    }
                    ModuleLogger.Debug(ClassName + "." + functionName + "(" + text + ")");
                } catch {
                }
            }
        }

        /// <summary>
        /// With no arguments the text is logged verbatim, so braces in a plain message do not make
        /// string.Format throw; e.g. LogDebug("{x}") logs "{x}".
        /// </summary>
        internal static void LogDebug(string format, params object[] args) {
            if (ModuleLogger != null && ModuleLogger.IsDebugEnabled) {
                innerLogStartupInfo();
                if (args.Length > 0) {
                    ModuleLogger.Debug(string.Format(format, args));
                } else {
                    ModuleLogger.Debug(format);
                }
            }
        }

        internal static void LogDebug(Exception ex) {
            if (ModuleLogger != null && ModuleLogger.IsDebugEnabled) {
                innerLogStartupInfo();
                ModuleLogger.Debug(ExceptionManager.ExceptionString(ex));
            }
        }

        /// <summary>
        /// Publishing goes straight to ExceptionManager and ignores the module logger and its
        /// levels.
        /// </summary>
        internal static void PublishException(Exception exception) {
            ExceptionManager.Publish(exception);
        }
    }		//end class
}		//namespace
