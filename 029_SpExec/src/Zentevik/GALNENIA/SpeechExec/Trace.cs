/*
 * Static logging front end that routes messages through one module logger, named after the
 * assembly that holds this class. The static constructor obtains that logger and builds a startup
 * banner from the entry assembly, the OS and the DPI scale. Most writing methods first check that
 * the logger exists and that their level is enabled, then call innerLogStartupInfo, which writes
 * the banner once, before the first message. The error methods fall back to the global
 * Logger.LogError when the module logger is missing or its error level is off, so errors are not
 * dropped.
 */
using System;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Reflection;
using System.Runtime.CompilerServices;
using Zentevik.GALNENIA.SpeechExec.Internal;
using Zentevik.GALNENIA.SpeechExec.Internal.ExceptionManagement;
using Zentevik.GALNENIA.SpeechExec.Internal.Logging;
using Zentevik.GALNENIA.SpeechExec.Internal.SELogging;

namespace Zentevik.GALNENIA.SpeechExec
{
    [ExcludeFromCodeCoverage]
    class Trace
    {
        /// <summary>
        /// Set once in the static constructor; every method checks it for null before use.
        /// </summary>
        static private ILog ModuleLogger = null;
        /// <summary>
        /// Stays empty if there is no entry assembly or building the banner throws; the banner
        /// write then logs an empty string.
        /// </summary>
        private static string m_sStartupInfo = "";

        //Hard to test, 
        [ExcludeFromCodeCoverage]
        static Trace()
        {
            ModuleLogger = Logger.GetLogger(typeof(Trace).Assembly.GetName().Name);

            // Any exception while building the banner is swallowed. The field is assigned only
            // after the whole concatenation succeeds, so a partial banner is never stored.
            try
            {
                // GetEntryAssembly can return null, for example when the process was entered from
                // unmanaged code; then no banner text is built.
                Assembly asmbly = Assembly.GetEntryAssembly();
                if (asmbly != null)
                {
                    AssemblyName asmname = asmbly.GetName();
                    // The DPI line multiplies the scale factor by 100 and truncates it, so 1.25
                    // prints as 125%.
                    m_sStartupInfo = Environment.NewLine + "*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-" + Environment.NewLine +
                        "Entry assembly: " + asmname.Name + Environment.NewLine +
                        "File version  : " + asmname.Version.ToString() +
                        string.Format("{0}OS            : {1}, {2}", Environment.NewLine, Environment.OSVersion, OSFriendlyNameHelper.FriendlyName) +
                        GetSensitiveInformation() +
                        string.Format("{0}DPI scaling   : {1}%", Environment.NewLine, (int)(DpiHelper.GetScaleFactor(false) * 100)) +
                        Environment.NewLine + "*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-\n";
                }
            }
            catch { }
        }

        /// <summary>
        /// Gets the text with sensitive information for logging.
        /// </summary>
        /// <returns>The text with sensitive information.</returns>        
        private static string GetSensitiveInformation()
        {

            // Adds nothing to the banner.
            return "";
        }

        [ExcludeFromCodeCoverage]
        internal static void Log(string message)
        {
            // Writes the banner if it is still pending, then the message at Info.
            if (ModuleLogger != null && ModuleLogger.IsInfoEnabled)
            {
                innerLogStartupInfo();
                innerLogInfo(message);
            }
        }

        /// <summary>
        /// The compiler fills functionName from the caller, so a call made inside Start logs "Start
        /// - message".
        /// </summary>
        [ExcludeFromCodeCoverage]
        internal static void LogC(string message, [CallerMemberName] string functionName = "")
        {
            if (ModuleLogger != null && ModuleLogger.IsInfoEnabled)
            {
                innerLogStartupInfo();
                innerLogInfo(functionName + " - " + message);
            }
        }

        [ExcludeFromCodeCoverage]
        internal static void LogCWithReturnValuePrefix<T>(T message, [CallerMemberName] string functionName = "")
        {
            if (ModuleLogger != null && ModuleLogger.IsInfoEnabled)
            {
                innerLogStartupInfo();
                // string.Format calls ToString on message; a null value prints as empty text after
                // "return value: ".
                innerLogInfo(string.Format("{0} return value: {1}", functionName, message));
            }
        }

        [ExcludeFromCodeCoverage]
        internal static void LogDebugCWithReturnValuePrefix<T>(T message, [CallerMemberName] string functionName = "")
        {
            // Same as LogCWithReturnValuePrefix, but gated on and written at Debug level.
            if (ModuleLogger != null && ModuleLogger.IsDebugEnabled)
            {
                innerLogStartupInfo();
                innerLogDebug(string.Format("{0} return value: {1}", functionName, message));
            }
        }

        /// <summary>
        /// Writes the banner at most once per process. The flag is set before writing, and it is
        /// kept on StartupTimeLogFlag rather than in this class, so this one-time check is shared
        /// with any other code that reads that flag.
        /// </summary>
        private static void innerLogStartupInfo()
        {
            if (StartupTimeLogFlag.AssemblyInfoHasBeenLogged)
                return;

            StartupTimeLogFlag.AssemblyInfoHasBeenLogged = true;

            if (ModuleLogger != null)
            {
                // The banner is written at Fatal level, not at the level of the message that
                // triggered it.
                ModuleLogger.Fatal(m_sStartupInfo);
            }
        }

        
        [ExcludeFromCodeCoverage]
        private static void innerLogInfo(string message)
        {
            if (ModuleLogger != null)
            {
                ModuleLogger.Info(message);
            }
        }

        [ExcludeFromCodeCoverage]
        private static void innerLogDebug(string message)
        {
            if (ModuleLogger != null)
            {
                ModuleLogger.Debug(message);
            }
        }
        
        [ExcludeFromCodeCoverage]
        internal static void LogUsage(string message)
        {
            // Gated by the logger's own usage switch rather than by a log level; it still writes
            // the banner first.
            if (ModuleLogger != null && ModuleLogger.IsUsageLogEnabled)
            {
                innerLogStartupInfo();
                ModuleLogger.UsageLog(message);
            }
        }

        [ExcludeFromCodeCoverage]
        internal static bool IsLogEnabled()
        {
            // Applies the same test that gates Log: true only when the logger exists and Info is
            // enabled.
            if (ModuleLogger == null || !ModuleLogger.IsInfoEnabled)
            {
                return false;
            }

            return true;
        }

        [ExcludeFromCodeCoverage]
        internal static void LogWarning(string message)
        {
            // Unlike the other writers, it neither writes the banner nor falls back to the global
            // Logger.
            if (ModuleLogger != null && ModuleLogger.IsWarnEnabled)
            {
                ModuleLogger.Warn(message);
            }
        }

        /// <summary>
        /// Logs the error with exception message. 
        /// </summary>
        /// <param name="exception">The exception to log.</param>
        [ExcludeFromCodeCoverage]
        internal static void LogErrorC(Exception exception, [CallerMemberName] string functionName = "")
        {
            // A null exception logs the placeholder text, and the null is passed on, so the other
            // overload writes only that one line.
            LogErrorC(exception?.Message ?? "<no error message provided>", exception, functionName);
        }

        [ExcludeFromCodeCoverage]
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
                // The fallback receives only the message, so the function name and the exception
                // details are lost.
                Logger.LogError(message);
            }
        }

        /// <summary>
        /// Logs the error with exception message. 
        /// </summary>
        /// <param name="exception">The exception to log.</param>
        [ExcludeFromCodeCoverage]
        internal static void LogError(string message, Exception exception = null)
        {
            // A call such as LogError("text") binds to the one-parameter overload below, because
            // C# prefers a candidate that needs no omitted optional arguments.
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

        [ExcludeFromCodeCoverage]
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

            // True only when the logger exists and Error is enabled; the fallback to Logger is not
            // counted.
            if (ModuleLogger == null || !ModuleLogger.IsErrorEnabled)
            {
                return false;
            }

            return true;
        }
        

        [ExcludeFromCodeCoverage]
        internal static void LogError(Exception ex)
        {
            if (ModuleLogger != null && ModuleLogger.IsErrorEnabled)
            {
                innerLogStartupInfo();
                ModuleLogger.Error(ExceptionManager.ExceptionString(ex));
            }
            else
            {
                // The fallback receives the exception object itself, not the formatted text.
                Logger.LogError(ex);
            }
        }

        [ExcludeFromCodeCoverage]
        internal static void LogEnter(string ClassName, string functionName, string argumentFormat, params object[] args)
        {
            if (ModuleLogger != null && ModuleLogger.IsDebugEnabled)
            {
                innerLogStartupInfo();

                string parameterInfo = "";
                try
                {
                    // If the format and args don't match, the error goes to the console and the
                    // parameter text stays empty. For example, ("UIErrorCoordinator",
                    // "HandleUIError", "{0}", true) logs "UIErrorCoordinator.HandleUIError(True)".
                    parameterInfo = String.Format(argumentFormat ?? "", args);
                }
                catch (Exception ex)
                {
                    System.Console.WriteLine(ex.ToString());
                }

                try
                {
                    // Failures inside the logger are swallowed here.
                    ModuleLogger.Debug(ClassName + "." + functionName + "(" + parameterInfo + ")");
                }
                catch { }
            }
        }

        /// <summary>
        /// Trace of entering public methods. The function name is added automatically via the CallerMemberName.
        /// </summary>
        /// <param name="loggedParameterInfo">Optional parameter that is logged for providing additional information.</param>
        /// <param name="ClassName">Allows a class to provide another class name for the traced function (e.g. if the traced function is an non overwritten base class method).</param>
        [ExcludeFromCodeCoverage]
        internal static void LogEnterC(string loggedParameterInfo = "", string ClassName = "", [CallerMemberName] string functionName = "")
        {
            if (ModuleLogger != null && ModuleLogger.IsDebugEnabled)
            {
                innerLogStartupInfo();

                try
                {
                    // With the default empty ClassName, the line starts with a dot, as in
                    // ".Start()".
                    ModuleLogger.Debug(ClassName + "." + functionName + "(" + loggedParameterInfo + ")");
                }
                catch { }
            }
        }

        [ExcludeFromCodeCoverage]
        internal static void LogEnter(string ClassName, string functionName)
        {
            if (ModuleLogger != null && ModuleLogger.IsDebugEnabled)
            {
                innerLogStartupInfo();
                // Has no try/catch, so an exception from the logger reaches the caller, unlike the
                // formatted overload.
                ModuleLogger.Debug(ClassName + "." + functionName + "()");
            }
        }

        [ExcludeFromCodeCoverage]
        internal static void LogReturn(string ClassName, string functionName, string argumentFormat = null, params object[] args)
        {
            if (ModuleLogger != null && ModuleLogger.IsDebugEnabled)
            {
                innerLogStartupInfo();
                try
                {
                    string parameterInfo = "";
                    try
                    {
                        // A null argumentFormat becomes an empty string, so the line ends in "()".
                        parameterInfo = String.Format(argumentFormat ?? "", args);
                    }
                    catch (Exception ex)
                    {
                        System.Console.WriteLine(ex.ToString());
                    }

                    ModuleLogger.Debug(ClassName + "." + functionName + "(" + parameterInfo + ")");
                }
                catch { }
            }
        }

        [ExcludeFromCodeCoverage]
        internal static void LogDebug(string format, params object[] args)
        {
            if (ModuleLogger != null && ModuleLogger.IsDebugEnabled)
            {
                innerLogStartupInfo();

                // With no args, the text is logged as-is, so braces in a plain message do not go
                // through string.Format. args must not be null, because its Length is read.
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

        [ExcludeFromCodeCoverage]
        internal static void LogDebug(Exception ex)
        {
            if (ModuleLogger != null && ModuleLogger.IsDebugEnabled)
            {
                innerLogStartupInfo();
                // Writes the full text from ExceptionManager.ExceptionString rather than only the
                // message.
                ModuleLogger.Debug(ExceptionManager.ExceptionString(ex));
            }
        }



        [ExcludeFromCodeCoverage]
        internal static void PublishException(Exception exception)
        {
            // Passes the exception to ExceptionManager.Publish whatever the log levels, and it
            // writes no banner.
            ExceptionManager.Publish(exception);
        }        
    }
}
