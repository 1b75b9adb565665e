/*
 * Routes diagnostic messages for this assembly through one module logger, obtained once in the
 * static constructor and named after the assembly that contains this class. Each logging method
 * except PublishException writes to that logger only when it exists and the matching level is
 * enabled. Every writer except LogWarning first calls innerLogStartupInfo, so the first entry is
 * preceded by a startup banner describing the entry assembly, OS and DPI scaling. Error writers
 * fall back to the static Logger.LogError when the module logger is missing or has errors
 * disabled. Formatting failures in the entry and return tracers are swallowed so tracing does not
 * throw into the caller.
 */
#region Using Directives

using System;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;

using Zentevik.GALNENIA.SpeechExec.Internal;
using Zentevik.GALNENIA.SpeechExec.Internal.ExceptionManagement;
using Zentevik.GALNENIA.SpeechExec.Internal.Logging;
using Zentevik.GALNENIA.SpeechExec.Internal.SELogging;

#endregion

namespace Zentevik.GALNENIA.SpeechExec
{
    [ExcludeFromCodeCoverage]
    internal class Trace
    {
        #region Construction
#nullable disable
        /// <summary>
        /// Runs once, before any member is first used, so the logger and banner stay fixed for the
        /// rest of the process. ModuleLogger is resolved outside the try block, while the banner is
        /// built inside it. The whole string is concatenated before it is assigned, so if any part
        /// throws, m_sStartupInfo keeps its empty value and the catch discards the error.
        /// </summary>
        static Trace()
        {
            ModuleLogger = null;
            m_sStartupInfo = "";

            Assembly assembly = typeof(Trace).Assembly;
            ModuleLogger = Logger.GetLogger(assembly.GetName().Name);

            try
            {
                // GetEntryAssembly returns null when the process was not started from a managed
                // executable, and the banner then stays empty.
                Assembly assemblyExe = Assembly.GetEntryAssembly();
                if (assemblyExe != null)
                {
                    AssemblyName an = assemblyExe.GetName();

                    // Banner lines are joined with Environment.NewLine, but the closing separator
                    // ends with a bare newline character. The DPI line multiplies the scale factor
                    // by 100 and truncates: a factor of 1.25 prints 125% and 1.5 prints 150%.
                    m_sStartupInfo = "" + Environment.NewLine
                    + "*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-" + Environment.NewLine
                    + "Entry assembly: " + an.Name + Environment.NewLine
                    + "File version  : " + an.Version.ToString()
                    + string.Format("{0}OS            : {1}, {2}", Environment.NewLine, Environment.OSVersion, OSFriendlyNameHelper.FriendlyName)
                    + GetSensitiveInformation()
                    + string.Format("{0}DPI scaling   : {1}%", Environment.NewLine, (int)(DpiHelper.GetScaleFactor(false) * 100))
                    + Environment.NewLine
                    + "*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-" + "\n";
                }
            }
            catch { } // OK - trace may never cause an exception of its own, when called by some other module
        }

        /// <summary>
        /// Always returns an empty string, so it adds nothing between the OS and DPI lines of the
        /// banner.
        /// </summary>
        private static string GetSensitiveInformation()
        {
            return string.Empty;
        }

        #endregion

        #region Common

        /// <summary>
        /// Writes the message unchanged at Info level, after the banner if the banner has not been
        /// written yet.
        /// </summary>
        internal static void Log(string message)
        {
            if (ModuleLogger != null && (ModuleLogger.IsInfoEnabled))
            {
                innerLogStartupInfo();
                innerLogInfo(message);
            }
        }

        /// <summary>
        /// The compiler fills functionName with the calling member's name, so LogC("started")
        /// called from Save writes "Save - started" at Info level.
        /// </summary>
        internal static void LogC(string message, [CallerMemberName] string functionName = "")
        {
            if (ModuleLogger != null && (ModuleLogger.IsInfoEnabled))
            {
                innerLogStartupInfo();
                innerLogInfo(functionName + " - " + message);
            }
        }

        /// <summary>
        /// string.Format prints a null value as empty text. Called from GetCount with 3, the entry
        /// reads "GetCount return value: 3".
        /// </summary>
        internal static void LogCWithReturnValuePrefix<T>(T message, [CallerMemberName] string functionName = "")
        {
            if (ModuleLogger != null && (ModuleLogger.IsInfoEnabled))
            {
                innerLogStartupInfo();
                innerLogInfo(string.Format("{0} return value: {1}", functionName, message));
            }
        }

        /// <summary>
        /// Uses the same prefix layout as LogCWithReturnValuePrefix, but is gated on Debug and
        /// written at Debug level.
        /// </summary>
        internal static void LogDebugCWithReturnValuePrefix<T>(T message, [CallerMemberName] string functionName = "")
        {
            if (ModuleLogger != null && (ModuleLogger.IsDebugEnabled))
            {
                innerLogStartupInfo();
                innerLogDebug(string.Format("{0} return value: {1}", functionName, message));
            }
        }

        /// <summary>
        /// Writes the banner only while StartupTimeLogFlag.AssemblyInfoHasBeenLogged is false. That
        /// flag is kept outside this class and is set before writing, so a failing write is not
        /// retried. The banner always goes out through Fatal, whatever the level of the call that
        /// triggered it.
        /// </summary>
        private static void innerLogStartupInfo()
        {
            if (StartupTimeLogFlag.AssemblyInfoHasBeenLogged)
                return;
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
        /// Usage entries are controlled by their own switch, IsUsageLogEnabled, independent of the
        /// Info and Debug checks, and they still trigger the banner.
        /// </summary>
        internal static void LogUsage(string message)
        {
            if (ModuleLogger != null && (ModuleLogger.IsUsageLogEnabled))
            {
                innerLogStartupInfo();
                ModuleLogger.UsageLog(message);
            }
        }

        /// <summary>
        /// Returns true only under the same condition that Log and LogC test, so a caller can skip
        /// building a message that would be dropped.
        /// </summary>
        internal static bool IsLogEnabled()
        {
            if (ModuleLogger == null || !ModuleLogger.IsInfoEnabled)
                return false;

            return true;
        }

        /// <summary>
        /// Unlike the other writers, a warning never triggers the startup banner, and with Warn
        /// disabled nothing is written anywhere.
        /// </summary>
        internal static void LogWarning(string message)
        {
            if (ModuleLogger != null && (ModuleLogger.IsWarnEnabled))
            {
                ModuleLogger.Warn(message);
            }
        }

        /// <summary>
        /// A null exception is logged with the placeholder text "&lt;no error message
        /// provided&gt;". The caller's name is passed on explicitly, so the overload below records
        /// the original caller rather than this method's name.
        /// </summary>
        internal static void LogErrorC(Exception exception, [CallerMemberName] string functionName = "")
        {
            string message = exception?.Message ?? "<no error message provided>";
            LogErrorC(message, exception, functionName);
        }

        /// <summary>
        /// With errors enabled, writes "Caller - message" and then, if an exception is given, its
        /// text from ExceptionManager as a second Error entry. Otherwise only the message reaches
        /// Logger.LogError; the caller name and exception details are not passed to that fallback.
        /// </summary>
        internal static void LogErrorC(string message, Exception exception = null, [CallerMemberName] string functionName = "")
        {
            if (ModuleLogger != null && (ModuleLogger.IsErrorEnabled))
            {
                innerLogStartupInfo();
                ModuleLogger.Error(functionName + " - " + message);
                if (exception != null)
                    ModuleLogger.Error(ExceptionManager.ExceptionString(exception));
            }
            else
                Logger.LogError(message);
        }

        /// <summary>
        /// Works like LogErrorC without the caller prefix; the fallback again receives only the
        /// message.
        /// </summary>
        internal static void LogError(string message, Exception exception = null)
        {
            if (ModuleLogger != null && (ModuleLogger.IsErrorEnabled))
            {
                innerLogStartupInfo();
                ModuleLogger.Error(message);
                if (exception != null)
                    ModuleLogger.Error(ExceptionManager.ExceptionString(exception));
            }
            else
                Logger.LogError(message);
        }

        /// <summary>
        /// Message-only form, with the same enabled check and the same fallback.
        /// </summary>
        internal static void LogError(string message)
        {
            if (ModuleLogger != null && (ModuleLogger.IsErrorEnabled))
            {
                innerLogStartupInfo();
                ModuleLogger.Error(message);
            }
            else
                Logger.LogError(message);
        }

        /// <summary>
        /// Mirrors IsLogEnabled for the Error level. The LogError methods do not consult it,
        /// because they fall back to Logger.LogError whenever it would be false.
        /// </summary>
        internal static bool IsLogErrorEnabled()
        {
            if (ModuleLogger == null || !ModuleLogger.IsErrorEnabled)
                return false;

            return true;
        }

        /// <summary>
        /// Logs the exception text built by ExceptionManager. When errors are off, the exception
        /// itself, not a message, goes to the fallback.
        /// </summary>
        internal static void LogError(Exception ex)
        {
            if (ModuleLogger != null && (ModuleLogger.IsErrorEnabled))
            {
                innerLogStartupInfo();
                ModuleLogger.Error(ExceptionManager.ExceptionString(ex));
            }
            else
                Logger.LogError(ex);
        }

        /// <summary>
        /// Writes a Debug-level entry trace in the form Class.Function(arguments), applying the
        /// format to args; a null format counts as empty. A bad format, such as "{1}" with one
        /// argument, prints the exception to the console and leaves the argument text empty, so the
        /// entry still reads Class.Function(). For example, ("Group", "Group", "{0}", "Edit")
        /// writes Group.Group(Edit).
        /// </summary>
        internal static void LogEnter(string ClassName, string functionName, string argumentFormat, params object[] args)
        {
            if (ModuleLogger != null && (ModuleLogger.IsDebugEnabled))
            {
                innerLogStartupInfo();
                string argumentText = "";
                try
                {
                    argumentText = string.Format(argumentFormat ?? string.Empty, args);
                }
                catch (Exception ex)
                {
                    Console.WriteLine(ex.ToString());
                    // OK ...
                    // never let trace interfere with the system
                }
                try
                {
                    ModuleLogger.Debug(ClassName + "." + functionName + "(" + argumentText + ")");
                }
                catch { }
            }
        }

        /// <summary>
        /// Takes the argument text ready-made. ClassName defaults to empty, so LogEnterC() called
        /// from Open writes ".Open()".
        /// </summary>
        internal static void LogEnterC(string loggedParameterInfo = "", string ClassName = "", [CallerMemberName] string functionName = "")
        {
            if (ModuleLogger != null && (ModuleLogger.IsDebugEnabled))
            {
                innerLogStartupInfo();
                try
                {
                    var argumentText = loggedParameterInfo;
                    ModuleLogger.Debug(ClassName + "." + functionName + "(" + argumentText + ")");
                }
                catch { }
            }
        }

        /// <summary>
        /// No-argument form; unlike the other tracers, this write is not wrapped in a try block.
        /// </summary>
        internal static void LogEnter(string ClassName, string functionName)
        {
            if (ModuleLogger != null && (ModuleLogger.IsDebugEnabled))
            {
                innerLogStartupInfo();
                ModuleLogger.Debug(ClassName + "." + functionName + "()");
            }
        }

        /// <summary>
        /// Builds the same Class.Function(arguments) text as LogEnter, so return lines and entry
        /// lines look alike in the log. An omitted format gives Class.Function(), and the outer
        /// catch also covers the Debug write.
        /// </summary>
        internal static void LogReturn(string ClassName, string functionName, string argumentFormat = null, params object[] args)
        {
            if (ModuleLogger != null && (ModuleLogger.IsDebugEnabled))
            {
                innerLogStartupInfo();
                try
                {
                    string argumentText = "";
                    try
                    {
                        argumentText = string.Format(argumentFormat ?? string.Empty, args);
                    }
                    catch (Exception ex)
                    {
                        Console.WriteLine(ex.ToString());
                        // OK - never let trace interfere with the system
                    }
                    ModuleLogger.Debug(ClassName + "." + functionName + "(" + argumentText + ")");
                }
                catch { } // never break on trace
            }
        }

        /// <summary>
        /// Formats only when args has elements. A message with braces but no arguments is therefore
        /// written verbatim instead of passing through string.Format, where unmatched braces would
        /// throw.
        /// </summary>
        internal static void LogDebug(string format, params object[] args)
        {
            if (ModuleLogger != null && (ModuleLogger.IsDebugEnabled))
            {
                innerLogStartupInfo();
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
        /// Writes the exception text at Debug level; unlike LogError(Exception), nothing is written
        /// anywhere when Debug is off.
        /// </summary>
        internal static void LogDebug(Exception ex)
        {
            if (ModuleLogger != null && (ModuleLogger.IsDebugEnabled))
            {
                innerLogStartupInfo();
                ModuleLogger.Debug(ExceptionManager.ExceptionString(ex));
            }
        }

        /// <summary>
        /// Hands the exception straight to ExceptionManager.Publish, with no logger check, no level
        /// check and no banner.
        /// </summary>
        internal static void PublishException(Exception exception)
        {
            ExceptionManager.Publish(exception);
        }
        #endregion

        #region Members

        /// <summary>
        /// Set once in the static constructor; the null checks throughout cover the case where
        /// GetLogger returned null.
        /// </summary>
        private static ILog ModuleLogger;
        /// <summary>
        /// Holds the banner text written by innerLogStartupInfo; it is empty when the entry
        /// assembly is unknown or building the banner failed.
        /// </summary>
        private static string m_sStartupInfo;

        #endregion
    }
}
