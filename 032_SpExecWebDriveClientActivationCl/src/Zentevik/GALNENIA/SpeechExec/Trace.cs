/*
 * Static logging facade for this assembly. A writer checks that the module logger exists and that
 * its level (info, debug, warn, error or usage) is enabled. Most writers then put a one-time
 * startup banner in front of the first message, while LogWarning skips it. Entry and return
 * tracing produces "Class.Function(arguments)" lines and absorbs formatting and logger failures,
 * and the error writers fall back to the static Logger.LogError when the module logger is absent
 * or error logging is disabled. The C-suffixed variants take the calling member's name through
 * CallerMemberName.
 */
using System;
using System.IO;
using System.Reflection;
using System.Xml.Serialization;
using Zentevik.GALNENIA.SpeechExec.Internal.Logging;
using Zentevik.GALNENIA.SpeechExec.Internal.ExceptionManagement;
using Zentevik.GALNENIA.SpeechExec.Internal;
using Zentevik.GALNENIA.SpeechExec.Internal.SELogging;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;

namespace Zentevik.GALNENIA.SpeechExec
{
    /// <summary>
    /// This class wraps around the logging functionality
    /// </summary>
    [ExcludeFromCodeCoverage]
    internal class Trace
    {
        /// <summary>
        /// Logger named after the assembly containing Trace, assigned once in the static
        /// constructor; each method checks it for null, so without it a call does nothing or uses
        /// the fallback.
        /// </summary>
        static private Zentevik.GALNENIA.SpeechExec.Internal.Logging.ILog ModuleLogger = null;
        /// <summary>
        /// Banner text; stays empty if there is no entry assembly or if building it fails.
        /// </summary>
        private static string m_sStartupInfo = "";
        
        static Trace()
        {
            // This call sits outside the try, so a failure here appears as a
            // TypeInitializationException on the first use of Trace.
            ModuleLogger = Zentevik.GALNENIA.SpeechExec.Internal.Logging.Logger.GetLogger(typeof(Trace).Assembly.GetName().Name);
            try
            {
                // The entry assembly can be null, for example in a process started from unmanaged
                // code, and the banner then remains empty.
                Assembly assemblyEntry = Assembly.GetEntryAssembly();
                if (assemblyEntry != null)
                {
                    AssemblyName assemblyName = assemblyEntry.GetName();
                    // DPI example: a scale factor of 1.5 gives 150%, and because the int cast
                    // truncates, 1.333 gives 133%.
                    m_sStartupInfo = Environment.NewLine + "*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-" +
                                     Environment.NewLine + "Entry assembly: " + assemblyName.Name +
                                     Environment.NewLine + "File version  : " + assemblyName.Version +
                                     $"{Environment.NewLine}OS            : {Environment.OSVersion}, {OSFriendlyNameHelper.FriendlyName}" +
                                     GetSensitiveInformation() +
                                     $"{Environment.NewLine}DPI scaling   : {(int)(DpiHelper.GetScaleFactor() * 100)}%" +
                                     Environment.NewLine + "*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-\n";
                }
            }
            catch {}
        }

        private static string GetSensitiveInformation()
        {
            // Because this returns an empty string, nothing appears between the OS line and the
            // DPI line.
            return "";
        }

        /// <summary>
        /// normal tracing
        /// </summary>
        /// <param name="message">tracetext</param>
        internal static void Log(string message)
        {
            if (ModuleLogger != null && ModuleLogger.IsInfoEnabled)
            {
                // The banner precedes this message, so the first info entry follows the
                // environment details.
                innerLogStartupInfo();
                innerLogInfo(message);
            }
        }

        /// <summary>
        /// normal tracing
        /// </summary>
        /// <param name="message">tracetext</param>
        /// <param name="functionName">name of the calling function</param>
        internal static void LogC(string message, [CallerMemberName] string functionName = "")
        {
            if (ModuleLogger != null && ModuleLogger.IsInfoEnabled)
            {
                innerLogStartupInfo();
                // For example, a call from Refresh with "done" writes "Refresh - done".
                innerLogInfo(functionName + " - " + message);
            }
        }

        /// <summary>
        /// Trace return value
        /// </summary>
        /// <typeparam name="T">type of return value</typeparam>
        internal static void LogCWithReturnValuePrefix<T>(T message, [CallerMemberName] string functionName = "")
        {
            if (ModuleLogger != null && ModuleLogger.IsInfoEnabled)
            {
                innerLogStartupInfo();
                // For example, a call from GetCount with 5 writes "GetCount return value: 5"; a
                // null value becomes empty text.
                innerLogInfo(string.Format("{0} return value: {1}", functionName, message));
            }
        }


        /// <summary>
        /// Trace return value, only in debug mode
        /// </summary>
        /// <typeparam name="T">type of return value</typeparam>
        internal static void LogDebugCWithReturnValuePrefix<T>(T message, [CallerMemberName] string functionName = "")
        {
            if (ModuleLogger != null && ModuleLogger.IsDebugEnabled)
            {
                innerLogStartupInfo();
                // Same text as the info variant, written only when debug is enabled.
                innerLogDebug(string.Format("{0} return value: {1}", functionName, message));
            }
        }

        private static void innerLogStartupInfo()
        {
            // After StartupTimeLogFlag has been set, by any caller, the banner is never written
            // again.
            if (StartupTimeLogFlag.AssemblyInfoHasBeenLogged)
            {
                return;
            }

            // The flag is set before writing, so a Fatal call that throws is not repeated on the
            // next message.
            StartupTimeLogFlag.AssemblyInfoHasBeenLogged = true;
            if (ModuleLogger != null)
            {
                // The banner always goes out at Fatal level, whatever level the triggering message
                // has.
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
        /// Trace usage logging, no stack trace included to minimize size.
        /// </summary>
        internal static void LogUsage(string message)
        {
            // Depends on the usage switch, not on the info level.
            if (ModuleLogger != null && ModuleLogger.IsUsageLogEnabled)
            {
                innerLogStartupInfo();
                ModuleLogger.UsageLog(message);
            }
        }

        /// <summary>
        /// checks if Log is enabled.
        /// </summary>
        internal static bool IsLogEnabled()
        {
            // Covers the info level only; the other levels are checked separately.
            if (ModuleLogger == null || !ModuleLogger.IsInfoEnabled)
            {
                return false;
            }
            return true;
        }



        /// <summary>
        /// trace warnings
        /// </summary>
        internal static void LogWarning(string message)
        {
            // This writer, unlike the others, does not write the startup banner beforehand.
            if (ModuleLogger != null && ModuleLogger.IsWarnEnabled)
            {
                ModuleLogger.Warn(message);
            }
        }


        /// <summary>
        /// trace exceptions
        /// </summary>
        /// <param name="exception">Will log the message, and optionally also an exception message.</param>
        internal static void LogErrorC(Exception exception, [CallerMemberName] string functionName = "")
        {
            // A null exception yields the message "<no error message provided>" and no second,
            // exception-details line.
            LogErrorC(exception?.Message ?? "<no error message provided>", exception, functionName);
        }

        /// <summary>
        /// trace exceptions
        /// </summary>
        /// <param name="exception" >Will log the message, and optionally also an exception message.</param>
        internal static void LogErrorC(string message, Exception exception = null, [CallerMemberName] string functionName = "")
        {
            if (ModuleLogger != null && ModuleLogger.IsErrorEnabled)
            {
                innerLogStartupInfo();
                // For example, a call from Save with "disk full" writes "Save - disk full",
                // followed by the formatted exception when one is given.
                ModuleLogger.Error(functionName + " - " + message);
                if (exception != null)
                {
                    ModuleLogger.Error(ExceptionManager.ExceptionString(exception));
                }
            }
            else
            {
                // Only the message reaches the fallback; the function name and the exception are
                // left out.
                Logger.LogError(message);
            }
        }

        /// <summary>
        /// trace exceptions
        /// </summary>
        /// <param name="exception" >Will log the message, and optionally also an exception message.</param>
        internal static void LogError(string message, Exception exception = null)
        {
            // A call with just a message resolves to the single-parameter overload below, since C#
            // prefers the candidate needing no default arguments, so this one runs only when an
            // exception is passed.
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
                // As in LogErrorC, the fallback gets the message only.
                Logger.LogError(message);
            }
        }

        /// <summary>
        /// Will log the message. 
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


        /// <summary>
        /// checks if error Log is enabled.
        /// </summary>
        internal static bool IsLogErrorEnabled()
        {
            // Counterpart of IsLogEnabled for the error level.
            if (ModuleLogger == null || !ModuleLogger.IsErrorEnabled)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// trace exceptions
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
                // The fallback is given the exception object rather than its formatted string.
                Logger.LogError(ex);
            }
        }

        /// <summary>
        /// trace function enter
        /// </summary>
        internal static void LogEnter(string ClassName, string functionName, string argumentFormat, params object[] args)
        {
            if (ModuleLogger != null && ModuleLogger.IsDebugEnabled)
            {
                innerLogStartupInfo();
                string loggedParameterInfo = "";
                try
                {
                    // A null format is treated as empty. A mismatched format, such as "{1}" with a
                    // single argument, raises FormatException, which is written to the console and
                    // leaves the parameter text empty. For example, ("Ad", "Load", "id = {0}", 7)
                    // logs "Ad.Load(id = 7)".
                    loggedParameterInfo = string.Format(argumentFormat ?? "", args);
                }
                catch (Exception ex) { System.Console.WriteLine(ex.ToString()); }

                try
                {
                    // Exceptions thrown by the logger are swallowed and never reach the caller.
                    ModuleLogger.Debug(ClassName + "." + functionName + "(" + loggedParameterInfo + ")");
                }
                catch { }
            }
        }

        /// <summary>
        /// trace function enter
        /// </summary>
        internal static void LogEnterC(string loggedParameterInfo = "", string ClassName = "", [CallerMemberName]  string functionName = "")
        {
            if (ModuleLogger != null && ModuleLogger.IsDebugEnabled)
            {
                innerLogStartupInfo();
                try
                {
                    // When ClassName is left at its empty default the line begins with a dot, for
                    // example ".Refresh(x = 1)".
                    ModuleLogger.Debug(ClassName + "." + functionName + "(" + loggedParameterInfo + ")");
                }
                catch { }
            }
        }

        /// <summary>
        /// trace function enter
        /// </summary>
        internal static void LogEnter(string ClassName, string functionName)
        {
            if (ModuleLogger != null && ModuleLogger.IsDebugEnabled)
            {
                innerLogStartupInfo();
                // No try here, unlike the formatted overload, so a logger exception propagates to
                // the caller.
                ModuleLogger.Debug(ClassName + "." + functionName + "()");
            }
        }

        /// <summary>
        /// trace function return
        /// </summary>
        internal static void LogReturn(string ClassName, string functionName, string argumentFormat = null, params object[] args)
        {
            if (ModuleLogger != null && ModuleLogger.IsDebugEnabled)
            {
                innerLogStartupInfo();
                try
                {
                    string returnValue = "";
                    try
                    {
                        // The return text goes between the parentheses; for example, "{0}" with 42
                        // logs "Cls.Fn(42)", and a missing format gives "Cls.Fn()".
                        returnValue = string.Format(argumentFormat ?? "", args);
                    }
                    catch (Exception ex) { System.Console.WriteLine(ex.ToString()); }
                    ModuleLogger.Debug(ClassName + "." + functionName + "(" + returnValue + ")");
                }
                catch { }
            }
        }

        internal static void LogDebug(string format, params object[] args)
        {
            if (ModuleLogger != null && ModuleLogger.IsDebugEnabled)
            {
                innerLogStartupInfo();
                // With no arguments the text is logged unchanged, so a plain message containing
                // braces such as "{x}" never reaches string.Format and cannot throw.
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
                // Debug level only; there is no fallback when debug is disabled.
                ModuleLogger.Debug(ExceptionManager.ExceptionString(ex));
            }
        }

        internal static void PublishException(Exception exception)
        {
            // Publishes regardless of log levels and of whether ModuleLogger exists.
            ExceptionManager.Publish(exception);
        }
    }
}
