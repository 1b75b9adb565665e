/*
 * Writes this assembly's trace output to a module logger. The type constructor looks up a logger
 * named after the assembly and builds a banner describing the entry assembly, the OS and the DPI
 * scaling. Most logging methods check that the logger exists and that their level is enabled,
 * write the banner once, and then write their own message. The LogEnter and LogReturn variants
 * that take a format swallow formatting and logger exceptions. The error methods fall back to the
 * static Logger.LogError when the module logger is missing or error logging is off.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Reflection;
using System.Runtime.CompilerServices;
using Zentevik.GALNENIA.SpeechExec.Internal;
using Zentevik.GALNENIA.SpeechExec.Internal.ExceptionManagement;
using Zentevik.GALNENIA.SpeechExec.Internal.Logging;
using Zentevik.GALNENIA.SpeechExec.Internal.SELogging;

namespace Zentevik.GALNENIA.SpeechExec
{
    /// <summary>
    /// This class is no substitute for the Sidewinder tracing. Only needed for debugging purposes.
    /// </summary>
    [ExcludeFromCodeCoverage]
    internal class Trace
    {
        /// <summary>
        /// Null until the type constructor assigns it; every method that uses it null-checks it
        /// first.
        /// </summary>
        private static ILog ModuleLogger;

        /// <summary>
        /// Banner text written before the first message. It stays as initialised when there is no
        /// entry assembly or when building the banner throws.
        /// </summary>
        private static string m_sStartupInfo;

        #region Construction

        static Trace()
        {
            ModuleLogger = null;
            m_sStartupInfo = "";

            // Set logger name
            Assembly c_asmSpeechExec = typeof(Trace).Assembly;
            // Keyed by this assembly's simple name, not by the entry assembly's name.
            ModuleLogger = Logger.GetLogger(c_asmSpeechExec.GetName().Name);

            try
            {
                // GetEntryAssembly can return null, for example when the process was started from
                // unmanaged code; the banner is then left as initialised.
                Assembly asmEntry = Assembly.GetEntryAssembly ();

                if (asmEntry != null)
                {
                    AssemblyName name = asmEntry.GetName();

                    // The banner lists the entry assembly's name and version, the OS version with
                    // its friendly name, and the DPI scale as a whole percentage. For example, a
                    // scale factor of 1.25 becomes (int)(125f), shown as 125%.
                    m_sStartupInfo = Environment.NewLine
                                     + "*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-" + Environment.NewLine
                                     + "Entry assembly: " + name.Name + Environment.NewLine +
                                     "File version  : " + name.Version.ToString() + string.Format("{0}OS            : {1}, {2}", Environment.NewLine, Environment.OSVersion, OSFriendlyNameHelper.FriendlyName) + GetSensitiveInformation() + string.Format("{0}DPI scaling   : {1}%", Environment.NewLine, (int)(DpiHelper.GetScaleFactor(false) * 100f)) + Environment.NewLine
                                     + "*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-\n";
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Add sensitive information
        /// </summary>
        /// <returns>String of sensitive information added to the startup information</returns>
        private static string GetSensitiveInformation ()
        {
            return "";
        }

        #endregion

        #region Logging

        /// <summary>
        /// Logging Information severity messages
        /// </summary>
        /// <param name="message">Message to be logged</param>
        internal static void Log(string message)
        {
            // The banner is written before the Info message so that it comes first in the log.
            if (ModuleLogger != null && ModuleLogger.IsInfoEnabled)
            {
                innerLogStartupInfo();
                innerLogInfo(message);
            }
        }

        /// <summary>
        /// CallerMemberName fills functionName with the calling member, so a call from Load logs
        /// "Load - message".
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
        /// Logging Usage Information severity messages for the Return Value of a method.
        /// </summary>
        /// <param name="message">Value of the return</param>
        /// <param name="functionName">Method being returned, by default will be the calling method</param>
        internal static void LogCWithReturnValuePrefix<T>(T message, [CallerMemberName] string functionName = "")
        {
            // For example, a call from Save passing 3 logs "Save return value: 3"; a null value is
            // formatted as empty text.
            if (ModuleLogger != null && ModuleLogger.IsInfoEnabled)
            {
                innerLogStartupInfo();
                innerLogInfo(string.Format("{0} return value: {1}", functionName, message));
            }
        }

        internal static void LogDebugCWithReturnValuePrefix<T>(T message, [CallerMemberName] string functionName = "")
        {
            // Same output as the Info variant, but gated on and written at Debug level.
            if (ModuleLogger != null && ModuleLogger.IsDebugEnabled)
            {
                innerLogStartupInfo();
                innerLogDebug(string.Format("{0} return value: {1}", functionName, message));
            }
        }

        /// <summary>
        /// Does the actual logging of the startup information (assembly info).
        /// </summary>
        private static void innerLogStartupInfo()
        {
            // Once this flag is set, this class never writes the banner again, whichever method
            // triggered it.
            if (StartupTimeLogFlag.AssemblyInfoHasBeenLogged)
            {
                return;
            }

            // We don't really care about concurrent access here, this flag usually only prevents re-entrance.
            StartupTimeLogFlag.AssemblyInfoHasBeenLogged = true;

            if (ModuleLogger != null)
            {
                // The banner is written at Fatal severity, whatever level the message that
                // triggered it uses.
                ModuleLogger.Fatal(m_sStartupInfo);
            }
        }

        /// <summary>
        /// Does the actual logging of the message.
        /// </summary>
        /// <param name="message"></param>
        private static void innerLogInfo(string message)
        {
            if (ModuleLogger != null)
            {
                ModuleLogger.Info(message);
            }
        }

        /// <summary>
        /// Does the actual logging of the message.
        /// </summary>
        /// <param name="message"></param>
        private static void innerLogDebug(string message)
        {
            if (ModuleLogger != null)
            {
                ModuleLogger.Debug(message);
            }
        }

        /// <summary>
        /// Logging Usage Information severity messages
        /// </summary>
        /// <param name="message">Message to be logged</param>
        internal static void LogUsage(string message)
        {
            // Gated on usage logging, which is checked separately from the Info level.
            if (ModuleLogger != null && ModuleLogger.IsUsageLogEnabled)
            {
                innerLogStartupInfo();
                ModuleLogger.UsageLog(message);
            }
        }

        /// <summary>
        /// Reports only whether Info is enabled; error availability is checked by
        /// IsLogErrorEnabled.
        /// </summary>
        internal static bool IsLogEnabled()
        {
            if (ModuleLogger != null && ModuleLogger.IsInfoEnabled)
                return true;
            else
                return false;
        }

        /// <summary>
        /// Unlike the other message methods, warnings do not trigger the startup banner.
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
            // A null exception is logged with a placeholder message and no exception details.
            LogErrorC(exception?.Message ?? "<no error message provided>", exception, functionName); 
        }

        /// <summary>
        /// In the fallback branch, only the message reaches Logger.LogError; functionName and the
        /// exception are not passed on.
        /// </summary>
        internal static void LogErrorC(string message, Exception exception = null, [CallerMemberName] string functionName = "")
        {
            if (ModuleLogger != null && ModuleLogger.IsErrorEnabled)
            {
                innerLogStartupInfo();
                ModuleLogger.Error(functionName + " - " + message);

                if (exception != null)
                {
                    // The exception goes into a second Error entry, formatted by ExceptionManager.
                    ModuleLogger.Error(ExceptionManager.ExceptionString(exception));
                }
            }
            else
            {
                Logger.LogError(message);
            }
        }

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

        /// <summary>
        /// Same as the overload above, but without exception details.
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
                return true;
            else
                return false;
        }

        internal static void LogError(Exception ex)
        {
            if (ModuleLogger != null && ModuleLogger.IsErrorEnabled)
            {
                innerLogStartupInfo();
                ModuleLogger.Error(ExceptionManager.ExceptionString(ex));
            }
            else
            {
                // The fallback receives the exception object itself rather than a formatted
                // string.
                Logger.LogError(ex);
            }
        }

        internal static void LogEnter(string ClassName, string functionName, string argumentFormat, params object[] args)
        {
            if (ModuleLogger != null && ModuleLogger.IsDebugEnabled)
            {
                innerLogStartupInfo();

                string argumentString = "";
                try
                {
                    // A mismatched format, such as "{0} {1}" with one argument, throws
                    // FormatException. The exception is printed to the console, and the entry is
                    // logged as "Class.Method()" with no arguments.
                    argumentString = string.Format(argumentFormat ?? "", args);
                }
                catch (Exception ex)
                {
                    Console.WriteLine(ex.ToString());
                }

                try
                {
                    // Logger exceptions are suppressed so that a tracing failure does not reach
                    // the caller.
                    ModuleLogger.Debug(ClassName + "." + functionName + "(" + argumentString + ")");
                }
                catch //suppress error
                {
                }
            }
        }

        /// <summary>
        /// This log function makes use of the C# 5 CallerMemberNameAttribute to get the passed in member name.
        /// </summary>
        /// <param name="loggedParameterInfo"></param>
        /// <param name="ClassName"></param>
        /// <param name="functionName"></param>
        internal static void LogEnterC(string loggedParameterInfo = "", string ClassName = "", [CallerMemberName] string functionName = "")
        {
            // Takes already formatted parameter text, so no formatting step can fail. With the
            // default ClassName the entry reads ".Method(...)".
            if (ModuleLogger != null && ModuleLogger.IsDebugEnabled)
            {
                innerLogStartupInfo();

                try
                {
                    ModuleLogger.Debug(ClassName + "." + functionName + "(" + loggedParameterInfo + ")");
                }
                catch //suppress error
                {
                }
            }
        }

        internal static void LogEnter(string ClassName, string functionName)
        {
            if (ModuleLogger != null && ModuleLogger.IsDebugEnabled)
            {
                innerLogStartupInfo();
                // Output looks like "SequencedRecorderControl.SequencedRecorderControl()". This
                // overload has no try/catch around the logger call.
                ModuleLogger.Debug(ClassName + "." + functionName + "()");
            }
        }

        internal static void LogReturn(string ClassName, string functionName, string argumentFormat = null, params object[] args)
        {
            if (ModuleLogger != null && ModuleLogger.IsDebugEnabled)
            {
                innerLogStartupInfo();

                try
                {
                    string argumentString = "";
                    try
                    {
                        // With the default null format, the text is empty and the entry reads
                        // "Class.Method()".
                        argumentString = string.Format(argumentFormat ?? "", args);
                    }
                    catch (Exception ex)
                    {
                        Console.WriteLine(ex.ToString());
                    }

                    // Both formatting and logger failures are contained by the surrounding try
                    // blocks.
                    ModuleLogger.Debug(ClassName + "." + functionName + "(" + argumentString + ")");
                }
                catch //suppress error
                {
                }
            }
        }

        internal static void LogDebug(string format, params object[] args)
        {
            if (ModuleLogger != null && ModuleLogger.IsDebugEnabled)
            {
                innerLogStartupInfo();

                // Without arguments the text is logged as is, so braces in it such as "{id}" do
                // not cause a FormatException.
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

        internal static void LogDebug(Exception ex)
        {
            if (ModuleLogger != null && ModuleLogger.IsDebugEnabled)
            {
                innerLogStartupInfo();

                // The exception is written at Debug level in ExceptionManager's string form.
                ModuleLogger.Debug(ExceptionManager.ExceptionString(ex));
            }
        }

        #endregion

        #region Exception Publishing

        internal static void PublishException (Exception exception)
        {
            // Publishing is handed entirely to ExceptionManager and does not depend on
            // ModuleLogger or any log level.
            ExceptionManager.Publish(exception);
        }

        #endregion
    }
}
