/*
 * Routes the module's log calls to one logger named after this assembly and starts the log with a
 * startup banner. The static constructor gets the logger and builds the banner text from the entry
 * assembly, the OS and the DPI scaling. Each logging method first checks that its level is
 * enabled. It then calls innerLogStartupInfo, which writes the banner once, guarded by a shared
 * flag, and then writes the message. The error methods fall back to the central Logger when the
 * module logger is missing or has errors disabled, so errors are still recorded.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace Zentevik.GALNENIA.SpeechExec
{
    /// <summary>
    /// Module wide logging facade.
    /// </summary>
    [ExcludeFromCodeCoverage]
    internal class Trace
    {
        /// <summary>
        /// Every method checks this for null or goes through an enabled check, so logging does
        /// nothing while there is no logger.
        /// </summary>
        private static Internal.Logging.ILog ModuleLogger = null;
        /// <summary>
        /// innerLogStartupInfo writes this banner once, at Fatal level; it keeps its initial value
        /// if there is no entry assembly or if building the text throws.
        /// </summary>
        private static string m_sStartupInfo = "";

        static Trace()
        {
            ModuleLogger = Internal.Logging.Logger.GetLogger(typeof(Trace).Assembly.GetName().Name);
            try
            {
                // This is null when the process was started from unmanaged code; in that case no
                // banner is built.
                Assembly entryAssembly = Assembly.GetEntryAssembly();
                if (entryAssembly != null)
                {
                    const string separator = "*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-";
                    AssemblyName entryName = entryAssembly.GetName();
                    // The scale factor becomes a percentage and is truncated, so 1.25 gives 125
                    // and 1.5 gives 150.
                    int dpiScaling = (int)(Internal.DpiHelper.GetScaleFactor(false) * 100f);

                    m_sStartupInfo = Environment.NewLine + separator + Environment.NewLine
                                     + "Entry assembly: " + entryName.Name + Environment.NewLine
                                     + "File version  : " + entryName.Version.ToString()
                                     + string.Format("{0}OS            : {1}, {2}", Environment.NewLine, Environment.OSVersion, Internal.OSFriendlyNameHelper.FriendlyName)
                                     + GetSensitiveInformation()
                                     + string.Format("{0}DPI scaling   : {1}%", Environment.NewLine, dpiScaling)
                                     + Environment.NewLine + separator + "\n";
                }
            }
            catch
            {
            }
        }

        private static string GetSensitiveInformation()
        {
            return "";
        }

        internal static void Log(string message)
        {
            if (IsLogEnabled())
            {
                innerLogStartupInfo();
                innerLogInfo(message);
            }
        }

        /// <summary>
        /// The compiler fills in functionName with the calling member, so a call from Execute
        /// writes "Execute - message".
        /// </summary>
        internal static void LogC(string message, [CallerMemberName] string functionName = "")
        {
            if (IsLogEnabled())
            {
                innerLogStartupInfo();
                innerLogInfo(functionName + " - " + message);
            }
        }

        /// <summary>
        /// Any value is formatted through string.Format, so a true returned from CanExecute is
        /// logged as "CanExecute return value: True".
        /// </summary>
        internal static void LogCWithReturnValuePrefix<T>(T message, [CallerMemberName] string functionName = "")
        {
            if (IsLogEnabled())
            {
                innerLogStartupInfo();
                innerLogInfo(string.Format("{0} return value: {1}", functionName, message));
            }
        }

        /// <summary>
        /// Same output as the info-level variant, but written only when debug logging is on.
        /// </summary>
        internal static void LogDebugCWithReturnValuePrefix<T>(T message, [CallerMemberName] string functionName = "")
        {
            if (ModuleLogger != null && ModuleLogger.IsDebugEnabled)
            {
                innerLogStartupInfo();
                innerLogDebug(string.Format("{0} return value: {1}", functionName, message));
            }
        }

        /// <summary>
        /// Writes the banner before the first message that passes a level check. The flag is set
        /// before the banner is written, so every later call skips it.
        /// </summary>
        private static void innerLogStartupInfo()
        {
            if (Internal.SELogging.StartupTimeLogFlag.AssemblyInfoHasBeenLogged)
            {
                return;
            }

            Internal.SELogging.StartupTimeLogFlag.AssemblyInfoHasBeenLogged = true;
            ModuleLogger?.Fatal(m_sStartupInfo);
        }

        private static void innerLogInfo(string message)
        {
            ModuleLogger?.Info(message);
        }

        private static void innerLogDebug(string message)
        {
            ModuleLogger?.Debug(message);
        }

        /// <summary>
        /// Usage entries go through their own enabled check and their own UsageLog channel.
        /// </summary>
        internal static void LogUsage(string message)
        {
            if (ModuleLogger != null && ModuleLogger.IsUsageLogEnabled)
            {
                innerLogStartupInfo();
                ModuleLogger.UsageLog(message);
            }
        }

        internal static bool IsLogEnabled()
        {
            return ModuleLogger != null && ModuleLogger.IsInfoEnabled;
        }

        /// <summary>
        /// Unlike the other levels, warnings are written without first writing the startup banner.
        /// </summary>
        internal static void LogWarning(string message)
        {
            if (ModuleLogger != null && ModuleLogger.IsWarnEnabled)
            {
                ModuleLogger.Warn(message);
            }
        }

        internal static void LogErrorC(Exception exception, [CallerMemberName] string functionName = "")
        {
            // A null exception is logged with a placeholder text and no exception details.
            string message = exception?.Message ?? "<no error message provided>";
            LogErrorC(message, exception, functionName);
        }

        /// <summary>
        /// With error logging on, writes the message prefixed with the function name and then the
        /// formatted exception. Otherwise only the bare message reaches the central Logger, without
        /// the function name or the exception.
        /// </summary>
        internal static void LogErrorC(string message, Exception exception = null, [CallerMemberName] string functionName = "")
        {
            if (IsLogErrorEnabled())
            {
                innerLogStartupInfo();
                ModuleLogger.Error(functionName + " - " + message);
                if (exception != null)
                {
                    ModuleLogger.Error(Internal.ExceptionManagement.ExceptionManager.ExceptionString(exception));
                }
            }
            else
            {
                Internal.Logging.Logger.LogError(message);
            }
        }

        internal static void LogError(string message, Exception exception = null)
        {
            if (IsLogErrorEnabled())
            {
                innerLogStartupInfo();
                ModuleLogger.Error(message);
                if (exception != null)
                {
                    ModuleLogger.Error(Internal.ExceptionManagement.ExceptionManager.ExceptionString(exception));
                }
            }
            else
            {
                Internal.Logging.Logger.LogError(message);
            }
        }

        internal static void LogError(string message)
        {
            if (IsLogErrorEnabled())
            {
                innerLogStartupInfo();
                ModuleLogger.Error(message);
            }
            else
            {
                Internal.Logging.Logger.LogError(message);
            }
        }

        internal static bool IsLogErrorEnabled()
        {
            return ModuleLogger != null && ModuleLogger.IsErrorEnabled;
        }

        /// <summary>
        /// The fallback path passes the exception itself to the central Logger.
        /// </summary>
        internal static void LogError(Exception ex)
        {
            if (IsLogErrorEnabled())
            {
                innerLogStartupInfo();
                ModuleLogger.Error(Internal.ExceptionManagement.ExceptionManager.ExceptionString(ex));
            }
            else
            {
                Internal.Logging.Logger.LogError(ex);
            }
        }

        /// <summary>
        /// A format string that doesn't match args makes string.Format throw. That exception goes
        /// to the console and the call is logged with an empty argument list. Failures of the
        /// logger itself are swallowed, so tracing never throws into the caller.
        /// </summary>
        internal static void LogEnter(string ClassName, string functionName, string argumentFormat, params object[] args)
        {
            if (ModuleLogger != null && ModuleLogger.IsDebugEnabled)
            {
                innerLogStartupInfo();
                string arguments = "";
                try
                {
                    arguments = string.Format(argumentFormat ?? "", args);
                }
                catch (Exception ex)
                {
                    Console.WriteLine(ex.ToString());
                }

                try
                {
                    ModuleLogger.Debug(ClassName + "." + functionName + "(" + arguments + ")");
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// Takes parameter text that is already formatted; with no ClassName the line starts with a
        /// dot, as in ".Execute()".
        /// </summary>
        internal static void LogEnterC(string loggedParameterInfo = "", string ClassName = "", [CallerMemberName] string functionName = "")
        {
            if (ModuleLogger != null && ModuleLogger.IsDebugEnabled)
            {
                innerLogStartupInfo();
                try
                {
                    ModuleLogger.Debug(ClassName + "." + functionName + "(" + loggedParameterInfo + ")");
                }
                catch
                {
                }
            }
        }

        internal static void LogEnter(string ClassName, string functionName)
        {
            if (ModuleLogger != null && ModuleLogger.IsDebugEnabled)
            {
                innerLogStartupInfo();
                ModuleLogger.Debug(ClassName + "." + functionName + "()");
            }
        }

        /// <summary>
        /// Handles the format the same way as LogEnter and writes Class.function(result); any
        /// failure while writing is swallowed.
        /// </summary>
        internal static void LogReturn(string ClassName, string functionName, string argumentFormat = null, params object[] args)
        {
            if (ModuleLogger != null && ModuleLogger.IsDebugEnabled)
            {
                innerLogStartupInfo();
                try
                {
                    string arguments = "";
                    try
                    {
                        arguments = string.Format(argumentFormat ?? "", args);
                    }
                    catch (Exception ex)
                    {
                        Console.WriteLine(ex.ToString());
                    }

                    ModuleLogger.Debug(ClassName + "." + functionName + "(" + arguments + ")");
                }
                catch
                {
                }
            }
        }

        internal static void LogDebug(string format, params object[] args)
        {
            if (ModuleLogger != null && ModuleLogger.IsDebugEnabled)
            {
                innerLogStartupInfo();
                // With no args the format is written as it is, so text containing braces never
                // goes through string.Format.
                ModuleLogger.Debug(args.Length != 0 ? string.Format(format, args) : format);
            }
        }

        internal static void LogDebug(Exception ex)
        {
            if (ModuleLogger != null && ModuleLogger.IsDebugEnabled)
            {
                innerLogStartupInfo();
                ModuleLogger.Debug(Internal.ExceptionManagement.ExceptionManager.ExceptionString(ex));
            }
        }

        /// <summary>
        /// Hands the exception to ExceptionManager.Publish whatever the log level is.
        /// </summary>
        internal static void PublishException(Exception exception)
        {
            Internal.ExceptionManagement.ExceptionManager.Publish(exception);
        }
    }
}
