/*
 * A static logging facade that sends this module's messages to one logger, named after the
 * assembly that holds this class. Every method first checks that the logger exists and that its
 * level is enabled. Before its first entry it writes a one-time startup banner, then the message.
 * The error methods fall back to Logger.LogError when the module logger is missing or has Error
 * switched off. The entry and return helpers swallow formatting and logging exceptions, so a
 * diagnostic call never breaks its caller.
 */
using Zentevik.GALNENIA.SpeechExec.Internal;
using Zentevik.GALNENIA.SpeechExec.Internal.ExceptionManagement;
using Zentevik.GALNENIA.SpeechExec.Internal.Logging;
using Zentevik.GALNENIA.SpeechExec.Internal.SELogging;
using System;
using System.Diagnostics.CodeAnalysis;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace Zentevik.GALNENIA.SpeechExec
{
    [ExcludeFromCodeCoverage]
    internal class Trace
    {
        /// <summary>
        /// Set once by the static constructor; every method checks it for null before use.
        /// </summary>
        private static ILog ModuleLogger = null;
        /// <summary>
        /// Banner text built by the static constructor and written by innerLogStartupInfo. It keeps
        /// its initial value when there is no entry assembly or when building it throws.
        /// </summary>
        private static string m_sStartupInfo = "";

        /// <summary>
        /// The banner is built inside a try so that a failure in the DPI or OS-name lookup cannot
        /// fail the type initializer. A failed type initializer would make every later Trace call
        /// throw TypeInitializationException.
        /// </summary>
        static Trace()
        {
            ModuleLogger = Logger.GetLogger(typeof(Trace).Assembly.GetName().Name);
            try
            {
                // GetEntryAssembly can return null, for example when the process was not started
                // from a managed executable; then no banner is built.
                Assembly entryAssembly = Assembly.GetEntryAssembly();
                if (entryAssembly != null)
                {
                    AssemblyName entryName = entryAssembly.GetName();
                    // The scale factor is multiplied by 100 and truncated, so a factor of 1.5 is
                    // shown as 150%.
                    int dpiScaling = (int)(DpiHelper.GetScaleFactor(false) * 100f);
                    m_sStartupInfo = Environment.NewLine + "*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-"
                        + Environment.NewLine + "Entry assembly: " + entryName.Name
                        + Environment.NewLine + "File version  : " + entryName.Version.ToString()
                        + string.Format("{0}OS            : {1}, {2}", Environment.NewLine, Environment.OSVersion, OSFriendlyNameHelper.FriendlyName)
                        + GetSensitiveInformation()
                        + string.Format("{0}DPI scaling   : {1}%", Environment.NewLine, dpiScaling)
                        + Environment.NewLine + "*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-\n";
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

        /// <summary>
        /// Writes the message at Info level, preceded by the banner on the first logged call.
        /// </summary>
        internal static void Log(string message)
        {
            if (ModuleLogger != null && ModuleLogger.IsInfoEnabled)
            {
                innerLogStartupInfo();
                innerLogInfo(message);
            }
        }

        /// <summary>
        /// CallerMemberName fills in the calling member, so a call from AddTool with "done" logs
        /// "AddTool - done".
        /// </summary>
        internal static void LogC(string message, [CallerMemberName] string functionName = "")
        {
            if (ModuleLogger != null && ModuleLogger.IsInfoEnabled)
            {
                innerLogStartupInfo();
                innerLogInfo(functionName + " - " + message);
            }
        }

        /// <summary>
        /// string.Format turns a null value into empty text, so a null return logs as "Name return
        /// value: ".
        /// </summary>
        internal static void LogCWithReturnValuePrefix<T>(T message, [CallerMemberName] string functionName = "")
        {
            if (ModuleLogger != null && ModuleLogger.IsInfoEnabled)
            {
                innerLogStartupInfo();
                innerLogInfo(string.Format("{0} return value: {1}", functionName, message));
            }
        }

        /// <summary>
        /// Same text as LogCWithReturnValuePrefix, but gated on and written at Debug level.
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
        /// The shared flag is set before the write, so the banner goes out at most once while the
        /// flag stays set, even when there is no logger to write it. The banner is written through
        /// Fatal.
        /// </summary>
        private static void innerLogStartupInfo()
        {
            if (StartupTimeLogFlag.AssemblyInfoHasBeenLogged)
            {
                return;
            }
            StartupTimeLogFlag.AssemblyInfoHasBeenLogged = true;
            if (ModuleLogger != null)
            {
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

        /// <summary>
        /// Usage entries have their own switch, IsUsageLogEnabled, independent of the Info level.
        /// </summary>
        internal static void LogUsage(string message)
        {
            if (ModuleLogger != null && ModuleLogger.IsUsageLogEnabled)
            {
                innerLogStartupInfo();
                ModuleLogger.UsageLog(message);
            }
        }

        /// <summary>
        /// Reports only whether Info is enabled; the Debug, Error and Usage switches are not
        /// considered.
        /// </summary>
        internal static bool IsLogEnabled()
        {
            return ModuleLogger != null && ModuleLogger.IsInfoEnabled;
        }

        /// <summary>
        /// Unlike the other writers, this one writes no startup banner.
        /// </summary>
        internal static void LogWarning(string message)
        {
            if (ModuleLogger != null && ModuleLogger.IsWarnEnabled)
            {
                ModuleLogger.Warn(message);
            }
        }

        /// <summary>
        /// A null exception is logged with a placeholder message and no exception details.
        /// </summary>
        internal static void LogErrorC(Exception exception, [CallerMemberName] string functionName = "")
        {
            string message = exception?.Message ?? "<no error message provided>";
            LogErrorC(message, exception, functionName);
        }

        /// <summary>
        /// When the module logger is absent or Error is disabled, only the bare message reaches
        /// Logger.LogError; the function name and exception text are dropped.
        /// </summary>
        internal static void LogErrorC(string message, Exception exception = null, [CallerMemberName] string functionName = "")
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
                Logger.LogError(message);
            }
        }

        /// <summary>
        /// Same as LogErrorC without the caller prefix; the fallback again passes only the message.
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
            return ModuleLogger != null && ModuleLogger.IsErrorEnabled;
        }

        /// <summary>
        /// The fallback passes the exception object itself to Logger.LogError rather than its
        /// formatted text.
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
        /// Builds "Class.Function(arguments)"; for example ("Toolbar", "Ctor", "{0}, {1}", "x",
        /// true) logs "Toolbar.Ctor(x, True)". A bad format string is reported on the console and
        /// the entry is still written with empty arguments.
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
        /// The caller supplies already-formatted parameter text; when ClassName is left at its
        /// default, the entry begins with the dot.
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

        /// <summary>
        /// This overload has no try around the write, so a logger exception reaches the caller.
        /// </summary>
        internal static void LogEnter(string ClassName, string functionName)
        {
            if (ModuleLogger != null && ModuleLogger.IsDebugEnabled)
            {
                innerLogStartupInfo();
                ModuleLogger.Debug(ClassName + "." + functionName + "()");
            }
        }

        /// <summary>
        /// Produces the same "Class.Function(arguments)" shape as LogEnter. Both the formatting and
        /// the write are guarded.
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

        /// <summary>
        /// With no args the format text is written verbatim, so a plain message containing braces
        /// does not cause a FormatException.
        /// </summary>
        internal static void LogDebug(string format, params object[] args)
        {
            if (ModuleLogger != null && ModuleLogger.IsDebugEnabled)
            {
                innerLogStartupInfo();
                if (args.Length != 0)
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
        /// Writes the full exception text from ExceptionManager at Debug level.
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
        /// Hands the exception to ExceptionManager.Publish without writing anything to this
        /// module's log.
        /// </summary>
        internal static void PublishException(Exception exception)
        {
            ExceptionManager.Publish(exception);
        }
    }
}
