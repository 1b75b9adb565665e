/*
 * Static logging facade for this assembly. Each method checks that the module logger exists and
 * that the relevant level is enabled, then writes through it. The static constructor obtains the
 * logger named after the assembly and prebuilds a startup banner with the entry assembly, its
 * version, the OS and the DPI scaling. Most methods call innerLogStartupInfo first, which writes
 * that banner once, guarded by a flag in StartupTimeLogFlag. Error methods fall back to
 * Logger.LogError when the module logger is absent or error level is off; the other levels drop
 * the message.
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
        /// Every method that writes through this logger checks it for null first.
        /// </summary>
        static ILog ModuleLogger = null;

        /// <summary>
        /// Stays "" when there is no entry assembly or when building the banner throws, and the
        /// banner then logs an empty message.
        /// </summary>
        static string m_sStartupInfo = "";
        static Trace()
        {
            // Sits outside the try, so a failure here is not swallowed the way banner failures
            // below are.
            ModuleLogger = Logger.GetLogger(typeof(Trace).Assembly.GetName().Name);

            try
            {
                var entry = Assembly.GetEntryAssembly();

                if (entry != null)
                {
                    var asmName = entry.GetName();

                    // Built once here and written later by innerLogStartupInfo. An exception from
                    // the helpers, or a null version, is swallowed by the empty catch.
                    m_sStartupInfo = Environment.NewLine + "*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-" + Environment.NewLine +
                        "Entry assembly: " + asmName.Name + Environment.NewLine +
                        "File version  : " + asmName.Version.ToString() +
                        string.Format("{0}OS            : {1}, {2}", Environment.NewLine, Environment.OSVersion, OSFriendlyNameHelper.FriendlyName) +
                        GetSensitiveInformation() +
                        string.Format("{0}DPI scaling   : {1}%", Environment.NewLine, (int)(DpiHelper.GetScaleFactor(false) * 100)) + Environment.NewLine +
                        "*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-" + "\n";
                }
            }
            catch
            {
            }
        }
        /// <summary>
        /// Its result is inserted between the OS line and the DPI line of the banner.
        /// </summary>
        static string GetSensitiveInformation()
        {
            string information = "";

            return information;
        }

        /// <summary>
        /// Used for tracing Speech Exec client log files.
        /// </summary>
        /// <param name="message"></param>
        internal static void Log(string message)
        {
            if (ModuleLogger != null && ModuleLogger.IsInfoEnabled)
            {
                innerLogStartupInfo();
                innerLogInfo(message);
            }
        }

        /// <summary>
        /// Used for tracing Speech Exec client log files.
        /// Automatically prefix the functionName when message is being logged.
        /// </summary>
        /// <param name="message"></param>
        /// <param name="functionName"></param>
        internal static void LogC(string message, [CallerMemberName] string functionName = "")
        {
            // Example: LogC("done") called from a method named Save logs "Save - done", because
            // CallerMemberName fills in the name at compile time.
            if (ModuleLogger != null && ModuleLogger.IsInfoEnabled)
            {
                innerLogStartupInfo();

                innerLogInfo(functionName + " - " + message);
            }
        }

        /// <summary>
        /// Used for tracing Speech Exec client log files.
        /// Automatically prefix the functionName when message is being logged.
        /// </summary>
        /// <param name="message"></param>
        /// <param name="functionName"></param>
        internal static void LogCWithReturnValuePrefix<T>(T message, [CallerMemberName] string functionName = "")
        {
            // The message goes through string interpolation, so a null T prints as nothing, e.g.
            // "Load return value: ".
            if (ModuleLogger != null && ModuleLogger.IsInfoEnabled)
            {
                innerLogStartupInfo();

                innerLogInfo($"{functionName} return value: {message}");
            }
        }

        /// <summary>
        /// Used for tracing Speech Exec client log files.
        /// Automatically prefix the functionName when message is being logged.
        /// </summary>
        /// <param name="message"></param>
        /// <param name="functionName"></param>
        internal static void LogDebugCWithReturnValuePrefix<T>(T message, [CallerMemberName] string functionName = "")
        {
            // Same format as LogCWithReturnValuePrefix, but gated on and written at Debug level.
            if (ModuleLogger != null && ModuleLogger.IsDebugEnabled)
            {
                innerLogStartupInfo();

                innerLogDebug($"{functionName} return value: {message}");
            }
        }
        /// <summary>
        /// The flag is set before writing, so later calls skip the banner even if this write
        /// throws. The banner is written with Fatal, not Info.
        /// </summary>
        private static void innerLogStartupInfo()
        {
            if (!StartupTimeLogFlag.AssemblyInfoHasBeenLogged)
            {
                StartupTimeLogFlag.AssemblyInfoHasBeenLogged = true;

                if (ModuleLogger != null)
                {
                    ModuleLogger.Fatal(m_sStartupInfo);
                }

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
        /// Uses its own usage-log switch. With no logger, the null-conditional gives null, which is
        /// not true, so nothing is written.
        /// </summary>
        internal static void LogUsage(string message)
        {
            if (ModuleLogger?.IsUsageLogEnabled == true)
            {
                innerLogStartupInfo();
                ModuleLogger.UsageLog(message);
            }
        }

        /// <summary>
        /// Reflects only the Info level, so a configuration with only debug or only error enabled
        /// reports false.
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
        /// Used for tracing Speech Exec client log files.
        /// </summary>
        /// <param name="message"></param>
        internal static void LogWarning(string message)
        {
            // Unlike the other levels, warnings do not trigger the startup banner and have no
            // fallback when disabled.
            if (ModuleLogger != null && ModuleLogger.IsWarnEnabled)
            {
                ModuleLogger.Warn(message);
            }
        }
        /// <summary>
        /// Used for tracing Speech Exec client log files.
        /// </summary>
        /// <param name="exception"></param>
        /// <param name="functionName"></param>
        internal static void LogErrorC(Exception exception, [CallerMemberName] string functionName = "")
        {
            // A null exception logs "<no error message provided>". Because null is passed on, no
            // exception detail line is written.
            LogErrorC(exception?.Message ?? "<no error message provided>", exception, functionName);
        }

        /// <summary>
        /// When the module logger is missing or error level is off, only the message reaches
        /// Logger.LogError; the function-name prefix and exception detail are dropped.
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
        /// Used for tracing Speech Exec client log files.
        /// </summary>
        /// <param name="message"></param>
        /// <param name="exception"></param>
        internal static void LogError(string message, Exception exception = null)
        {
            // Uses the same fallback as LogErrorC, without the function-name prefix.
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
        /// <summary>
        /// A call with only a message binds to this overload rather than the one with an optional
        /// exception, since C# prefers the candidate without omitted optional parameters.
        /// </summary>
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
        /// Used for tracing Speech Exec client log files.
        /// </summary>
        /// <param name="ex"></param>
        internal static void LogError(Exception ex)
        {
            // The fallback passes the exception itself to Logger.LogError rather than only its
            // text.
            if (ModuleLogger != null && ModuleLogger.IsErrorEnabled)
            {
                innerLogStartupInfo();
                ModuleLogger.Error(Zentevik.GALNENIA.SpeechExec.Internal.ExceptionManagement.ExceptionManager.ExceptionString(ex));
            }
            else
            {
                Logger.LogError(ex);
            }
        }

        /// <summary>
        /// Used for tracing Speech Exec client log files.
        /// </summary>
        /// <param name="ClassName"></param>
        /// <param name="functionName"></param>
        /// <param name="argumentFormat"></param>
        /// <param name="args"></param>
        internal static void LogEnter(string ClassName, string functionName, string argumentFormat, params object[] args)
        {
            // Example: LogEnter("A", "B", "{0}", 5) logs "A.B(5)". A malformed format is written
            // to the console and logged as "A.B()", and a null format gives the same "A.B()".
            if (ModuleLogger != null && ModuleLogger.IsDebugEnabled)
            {
                innerLogStartupInfo();

                string sLoggedArguments = "";
                try
                {
                    sLoggedArguments = string.Format(argumentFormat ?? "", args);
                }
                catch (Exception ex)
                {
                    System.Console.WriteLine(ex.ToString());
                }

                try
                {
                    ModuleLogger.Debug(ClassName + "." + functionName + "(" + sLoggedArguments + ")");
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// Used for tracing Speech Exec client log files.
        /// Automatically prefix the functionName when message is being logged.
        /// </summary>
        /// <param name="loggedParameterInfo"></param>
        /// <param name="ClassName"></param>
        /// <param name="functionName"></param>
        internal static void LogEnterC(string loggedParameterInfo = "", string ClassName = "", [CallerMemberName] string functionName = "")
        {
            // loggedParameterInfo is inserted as is, with no formatting. ClassName defaults to "",
            // giving lines like ".Method(...)".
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
        /// Has no format step, so it always logs "Class.function()" with empty parentheses.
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
        /// Produces the same "Class.function(args)" line as LogEnter, so an entry and a return with
        /// equal arguments look alike in the log.
        /// </summary>
        internal static void LogReturn(string ClassName, string functionName, string argumentFormat = null, params object[] args)
        {
            if (ModuleLogger != null && ModuleLogger.IsDebugEnabled)
            {
                innerLogStartupInfo();
                try
                {

                    string sLoggedArguments = "";
                    try
                    {
                        sLoggedArguments = string.Format(argumentFormat ?? "", args);
                    }
                    catch (Exception ex)
                    {
                        System.Console.WriteLine(ex.ToString());
                    }

                    ModuleLogger.Debug(ClassName + "." + functionName + "(" + sLoggedArguments + ")");
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// Used for tracing Speech Exec client log files.
        /// </summary>
        /// <param name="format"></param>
        /// <param name="args"></param>
        internal static void LogDebug(string format, params object[] args)
        {
            // With no args, the format is logged verbatim and its braces are not parsed. With
            // args, a malformed format makes string.Format throw FormatException to the caller.
            if (ModuleLogger != null && ModuleLogger.IsDebugEnabled)
            {
                innerLogStartupInfo();

                if (args.Length > 0)
                    ModuleLogger.Debug(string.Format(format, args));
                else
                    ModuleLogger.Debug(format);
            }
        }
        /// <summary>
        /// No fallback: when debug level is off, the exception is not recorded anywhere.
        /// </summary>
        internal static void LogDebug(Exception ex)
        {
            if (ModuleLogger != null && ModuleLogger.IsDebugEnabled)
            {
                innerLogStartupInfo();
                ModuleLogger.Debug(Zentevik.GALNENIA.SpeechExec.Internal.ExceptionManagement.ExceptionManager.ExceptionString(ex));
            }
        }



        /// <summary>
        /// Used for displaying messages to operator...
        /// </summary>
        /// <param name="exception"></param>
        internal static void PublishException(Exception exception)
        {
            // Hands the exception to ExceptionManager with no level check and no logging here.
            ExceptionManager.Publish(exception);
        }
    }
}
