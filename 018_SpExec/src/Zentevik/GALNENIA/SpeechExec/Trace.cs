/*
 * Static logging front end over one module logger, which the static constructor obtains by this
 * assembly's name. Every writer first checks that the logger exists and that its level is enabled,
 * so disabled levels cost no formatting. Before its first message, almost every writer emits a
 * one-time startup banner describing the entry assembly, the OS and the DPI scaling. The error
 * writers fall back to Logger.LogError when the module logger is missing or error logging is off.
 * LogEnter and LogReturn catch their own formatting and write failures, so tracing calls do not
 * throw into the traced code.
 */
namespace Zentevik.GALNENIA.SpeechExec
{
    using Zentevik.GALNENIA.SpeechExec.Internal.ExceptionManagement;
    using System;
    using System.Diagnostics.CodeAnalysis;
    using Zentevik.GALNENIA.SpeechExec.Internal.SELogging;
    using Zentevik.GALNENIA.SpeechExec.Internal;
    using Zentevik.GALNENIA.SpeechExec.Internal.Logging;
    using System.Reflection;

    [ExcludeFromCodeCoverage]
    internal class Trace
    {
        /// <summary>
        /// Null only if Logger.GetLogger returned null; every member checks it before use.
        /// </summary>
        private static ILog ModuleLogger = null;
        /// <summary>
        /// Stays empty unless the static constructor completes the banner, in which case an empty
        /// banner is written.
        /// </summary>
        private static string m_sStartupInfo = "";

        static Trace()
        {
            // Called outside the try, so the logger is obtained even when building the banner
            // fails.
            ModuleLogger = Logger.GetLogger(typeof(Trace).Assembly.GetName().Name);
            try
            {
                Assembly entryAssembly = Assembly.GetEntryAssembly();
                // GetEntryAssembly is null when the process was not started from a managed
                // executable; the banner then stays empty.
                if (entryAssembly != null)
                {
                    AssemblyName entryAssemblyName = entryAssembly.GetName();
                    // The DPI line shows the scale factor as a percentage, e.g. 1.25 prints as
                    // 125%.
                    m_sStartupInfo = Environment.NewLine +
                                   "*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-" + Environment.NewLine +
                                   "Entry assembly: " + entryAssemblyName.Name + Environment.NewLine +
                                   "File version  : " + entryAssemblyName.Version.ToString() +
                                   string.Format("{0}OS            : {1}, {2}", Environment.NewLine, Environment.OSVersion, OSFriendlyNameHelper.FriendlyName) +
                                   GetSensitiveInformation() +
                                   string.Format("{0}DPI scaling   : {1}%", Environment.NewLine, (int)(DpiHelper.GetScaleFactor(false) * 100.0f)) +
                                   Environment.NewLine +
                                   "*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-\n";
                }
            }
            catch { }
        }

        private static string GetSensitiveInformation()
        {
            string sensitiveInformation = "";
            return sensitiveInformation;
        }


        internal static void Log(string message)
        {
            if (ModuleLogger != null && ModuleLogger.IsInfoEnabled)
            {
                innerLogStartupInfo();
                innerLogInfo(message);
            }
        }

        internal static void LogC(string message, [System.Runtime.CompilerServices.CallerMemberName] string functionName = "")
        {
            if (ModuleLogger != null && ModuleLogger.IsInfoEnabled)
            {
                innerLogStartupInfo();
                innerLogInfo(functionName + " - " + message);
            }
        }

        internal static void LogCWithReturnValuePrefix<T>(T message, [System.Runtime.CompilerServices.CallerMemberName] string functionName = "")
        {
            if (ModuleLogger != null && ModuleLogger.IsInfoEnabled)
            {
                innerLogStartupInfo();
                innerLogInfo(String.Format("{0} return value: {1}", functionName, message));
            }
        }

        internal static void LogDebugCWithReturnValuePrefix<T>(T message, [System.Runtime.CompilerServices.CallerMemberName] string functionName = "")
        {
           if (ModuleLogger != null && ModuleLogger.IsDebugEnabled)
            {
                innerLogStartupInfo();
                innerLogDebug(String.Format("{0} return value: {1}", functionName, message));
            }
        }

        private static void innerLogStartupInfo()
        {
            // The flag lives on StartupTimeLogFlag rather than here, and it is set before the
            // write, so a throwing write is not retried and the banner appears at most once while
            // the flag stays true.
            if (StartupTimeLogFlag.AssemblyInfoHasBeenLogged)
            {
                return;
            }
            StartupTimeLogFlag.AssemblyInfoHasBeenLogged = true;
            if (ModuleLogger != null)
            {
                // Fatal level is used for the banner whatever level the triggering message has.
                ModuleLogger.Fatal(m_sStartupInfo);
            }
        }

        private static void innerLogInfo(string message)
        {
            if (ModuleLogger != null)
            {
                ModuleLogger.Info(message);
            }
        }

        private static void innerLogDebug(string message)
        {
            if (ModuleLogger != null)
            {
                ModuleLogger.Debug(message);
            }
        }
        internal static void LogUsage(string message)
        {
            if (ModuleLogger != null && ModuleLogger.IsUsageLogEnabled)
            {
                innerLogStartupInfo();
                ModuleLogger.UsageLog(message);
            }
        }

        /// <summary>
        /// Tests the Info level only; debug tracing is governed separately by IsDebugEnabled.
        /// </summary>
        internal static bool IsLogEnabled()
        {
            if (ModuleLogger != null && ModuleLogger.IsInfoEnabled)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Unlike the other writers, this one does not emit the startup banner first.
        /// </summary>
        internal static void LogWarning(string message)
        {
            if (ModuleLogger != null && ModuleLogger.IsWarnEnabled)
            {
                ModuleLogger.Warn(message);
            }
        }

        /// <summary>
        /// A null exception is logged with a placeholder text, and functionName is passed on
        /// explicitly so the caller's name is recorded rather than LogErrorC.
        /// </summary>
        internal static void LogErrorC(Exception exception, [System.Runtime.CompilerServices.CallerMemberName] string functionName = "")
        {
            LogErrorC(exception?.Message ?? "<no error message provided>", exception, functionName);
        }

        internal static void LogErrorC(string message, Exception exception = null, [System.Runtime.CompilerServices.CallerMemberName] string functionName = "")
        {
            if (ModuleLogger != null && ModuleLogger.IsErrorEnabled)
            {
                innerLogStartupInfo();
                ModuleLogger.Error(functionName + " - " + message);
                if (exception != null)
                {
                    ModuleLogger.Error(ExceptionManager.ExceptionString(exception));
                }
            }
            else
            {
                // The fallback receives only the message; the function name and the exception
                // details are dropped.
                Logger.LogError(message);
            }
        }

        /// <summary>
        /// A call with just a message binds to the one-parameter overload below, because C# prefers
        /// the candidate that needs no omitted optional parameters.
        /// </summary>
        internal static void LogError(string message, Exception exception = null)
        {
            if (ModuleLogger != null && ModuleLogger.IsErrorEnabled)
            {
                innerLogStartupInfo();
                ModuleLogger.Error(message);
                if (exception != null)
                {
                    ModuleLogger.Error(ExceptionManager.ExceptionString(exception));
                }
            }
            else
            {
                Logger.LogError(message);
            }
        }

        internal static void LogError(string message)
        {
            if (ModuleLogger != null && ModuleLogger.IsErrorEnabled)
            {
                innerLogStartupInfo();
                ModuleLogger.Error(message);
            }
            else
            {
                Logger.LogError(message);
            }
        }

        internal static bool IsLogErrorEnabled()
        {
            if (ModuleLogger != null && ModuleLogger.IsErrorEnabled)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// The fallback receives the whole exception, unlike the message-based overloads.
        /// </summary>
        internal static void LogError(Exception ex)
        {
            if (ModuleLogger != null && ModuleLogger.IsErrorEnabled)
            {
                innerLogStartupInfo();
                ModuleLogger.Error(ExceptionManager.ExceptionString(ex));
            }
            else
            {
                Logger.LogError(ex);
            }
        }

        /// <summary>
        /// Formatter calls this with "{0}" and an object array holding 1500, which is passed
        /// straight through as args and logs Formatter.FormatSoundLength(1500).
        /// </summary>
        internal static void LogEnter(string ClassName,
                                            string functionName,
                                            string argumentFormat,
                                            params object[] args)
        {
            if (ModuleLogger != null && ModuleLogger.IsDebugEnabled)
            {
                innerLogStartupInfo();
                string formattedParameters = "";
                // A null format counts as empty; a mismatched one such as "{1}" with one argument
                // goes to the console, and the line is logged with empty parentheses.
                try { formattedParameters = string.Format(argumentFormat ?? "", args); }
                catch (Exception e) { Console.WriteLine(e.ToString()); }

                try
                {
                    ModuleLogger.Debug(ClassName + "." + functionName + "(" + formattedParameters + ")");
                }
                catch { }
            }
        }

        /// <summary>
        /// ClassName defaults to empty, so a call without it logs ".Method(...)".
        /// </summary>
        internal static void LogEnterC(string loggedParameterInfo = "", string ClassName = "", [System.Runtime.CompilerServices.CallerMemberName] string functionName = "")
        {
            if (ModuleLogger != null && ModuleLogger.IsDebugEnabled)
            {
                innerLogStartupInfo();
                try
                {
                    ModuleLogger.Debug(ClassName + "." + functionName + "(" + loggedParameterInfo + ")");
                }
                catch { }
            }
        }

        internal static void LogEnter(string ClassName,
                                            string functionName)
        {
            if (ModuleLogger != null && ModuleLogger.IsDebugEnabled)
            {
                innerLogStartupInfo();
                ModuleLogger.Debug(ClassName + "." + functionName + "()");
            }
        }

        /// <summary>
        /// With the default null format the arguments are ignored and the line reads
        /// Class.Function().
        /// </summary>
        internal static void LogReturn(string ClassName,
                                      string functionName, string argumentFormat = null,
                                      params object[] args)
        {
            if (ModuleLogger != null && ModuleLogger.IsDebugEnabled)
            {
                innerLogStartupInfo();
                try
                {
                    string formattedParameters = "";
                    try { formattedParameters = string.Format(argumentFormat ?? "", args); }
                    catch (Exception e) { Console.WriteLine(e.ToString()); }
                    ModuleLogger.Debug(ClassName + "." + functionName + "(" + formattedParameters + ")");
                }
                catch { }
            }
        }

        internal static void LogDebug(string format, params object[] args)
        {
            if (ModuleLogger != null && ModuleLogger.IsDebugEnabled)
            {
                innerLogStartupInfo();
                // Without arguments the text is written unchanged, so literal braces in it are not
                // read as placeholders; with arguments, a bad format throws to the caller because
                // nothing here catches it.
                if (args.Length > 0)
                {
                    ModuleLogger.Debug(string.Format(format, args));
                }
                else
                {
                    ModuleLogger.Debug(format);
                }
            }
        }

        /// <summary>
        /// Logs the full text from ExceptionManager.ExceptionString at debug level, with no
        /// fallback when debug is off.
        /// </summary>
        internal static void LogDebug(Exception ex)
        {
            if (ModuleLogger != null && ModuleLogger.IsDebugEnabled)
            {
                innerLogStartupInfo();
                ModuleLogger.Debug(ExceptionManager.ExceptionString(ex));
            }
        }

        /// <summary>
        /// Runs regardless of logger state or log levels, and writes no startup banner.
        /// </summary>
        internal static void PublishException(Exception exception)
        {
            ExceptionManager.Publish(exception);
        }
    }
}
