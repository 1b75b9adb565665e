/*
 * Static logging facade for this assembly: one ILog is fetched in the static constructor, and each
 * write method checks that it exists and that the matching level is enabled before writing. Before
 * most enabled writes, innerLogStartupInfo emits a one-time banner with the entry assembly,
 * version, OS and DPI scaling. The error methods fall back to Logger.LogError when the module
 * logger is missing or has errors disabled. The LogEnter overloads that return IDisposable pair an
 * entry line with a returns line written on Dispose.
 */
using System;
using System.Reflection;
using System.Runtime.CompilerServices;
using Zentevik.GALNENIA.SpeechExec.Internal;
using Zentevik.GALNENIA.SpeechExec.Internal.ExceptionManagement;
using Zentevik.GALNENIA.SpeechExec.Internal.Logging;
using Zentevik.GALNENIA.SpeechExec.Internal.SELogging;

namespace Zentevik.GALNENIA.SpeechExec
{
    [System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]

    internal class Trace
    {
        #region Members

        /// <summary>
        /// Set once in the static constructor and never replaced; every method null-checks it
        /// rather than assuming it exists.
        /// </summary>
        private static ILog ModuleLogger = null;
        /// <summary>
        /// Stays empty when there is no entry assembly or when building the banner throws.
        /// </summary>
        private static string m_sStartupInfo = "";

        #endregion // Members

        #region Ctor

        /// <summary>
        /// The logger is named after this assembly, not the entry assembly, so output is grouped
        /// under this assembly's name.
        /// </summary>
        static Trace()
        {
            // get logger from the Assembly name.
            ModuleLogger = Logger.GetLogger(typeof(Trace).Assembly.GetName().Name);

            try
            {
                Assembly entryAssembly = Assembly.GetEntryAssembly();
                if (entryAssembly != null)
                {
                    // The DPI line multiplies the scale factor by 100 and truncates it, so 1.25
                    // gives 125% and 1.333 gives 133%.
                    AssemblyName assemblyName = entryAssembly.GetName();

                    // Log some extra info for startup information for troubleshooting
                    m_sStartupInfo = System.Environment.NewLine
                        + "*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-" + System.Environment.NewLine
                        + "Entry assembly: " + assemblyName.Name + System.Environment.NewLine
                        + "File version  : " + assemblyName.Version.ToString() +
                          string.Format("{0}OS            : {1}, {2}", System.Environment.NewLine, System.Environment.OSVersion, OSFriendlyNameHelper.FriendlyName) +
                          GetSensitiveInformation() +
                          string.Format("{0}DPI scaling   : {1}%", System.Environment.NewLine, (int)(DpiHelper.GetScaleFactor(false) * 100)) + System.Environment.NewLine +
                          "*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-\n";
                }
            }
            catch
            {
                // It is not critical if this fails
            }
        }

        /// <summary>
        /// Its result is spliced between the OS line and the DPI line of the banner.
        /// </summary>
        private static string GetSensitiveInformation()
        {
            return "";
        }

        #endregion // Ctor

        #region Public Function

        internal static void Log(string message)
        {
            if (ModuleLogger != null && ModuleLogger.IsInfoEnabled)
            {
                innerLogStartupInfo();
                innerLogInfo(message);
            }
        }

        /// <summary>
        /// CallerMemberName fills functionName with the calling member, so calling LogC("done")
        /// from Save writes "Save - done".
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
        /// The value is formatted with string.Format, so returning 5 from GetCount logs "GetCount
        /// return value: 5"; a null value prints as nothing after the colon.
        /// </summary>
        internal static void LogCWithReturnValuePrefix<T>(T message, [CallerMemberName] string functionName = "")
        {
            if (ModuleLogger != null && ModuleLogger.IsInfoEnabled)
            {
                innerLogStartupInfo();
                innerLogInfo(string.Format("{0} return value: {1}", functionName, message));
            }
        }

        internal static void LogDebugCWithReturnValuePrefix<T>(T message, [CallerMemberName] string functionName = "")
        {
            if (ModuleLogger != null && ModuleLogger.IsDebugEnabled)
            {
                innerLogStartupInfo();
                innerLogDebug(string.Format("{0} return value: {1}", functionName, message));
            }
        }

        /// <summary>
        /// The flag lives in StartupTimeLogFlag rather than here and is set before the null check,
        /// so the banner is attempted at most once while the flag stays true; it is written through
        /// Fatal.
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
        /// Gated by IsUsageLogEnabled, which is separate from the info level, so usage lines can be
        /// on while info is off.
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
            if (ModuleLogger == null || !ModuleLogger.IsInfoEnabled)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Unlike the other writers, this one neither emits the startup banner nor falls back to
        /// Logger when disabled.
        /// </summary>
        internal static void LogWarning(string message)
        {
            if (ModuleLogger != null && ModuleLogger.IsWarnEnabled)
            {
                ModuleLogger.Warn(message);
            }
        }

        /// <summary>
        /// A null exception logs a placeholder text; functionName is passed on explicitly so the
        /// prefix names the original caller and not this overload.
        /// </summary>
        internal static void LogErrorC(Exception exception, [CallerMemberName] string functionName = "")
        {
            string errorMessage = exception?.Message ?? "<no error message provided>";
            LogErrorC(errorMessage, exception, functionName);
        }

        /// <summary>
        /// In the fallback branch only the bare message reaches Logger.LogError, without the
        /// function prefix or the exception details.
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
        /// A call with a single string binds here rather than to the overload with an optional
        /// exception, since C# prefers a candidate that needs no default arguments.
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
            if (ModuleLogger == null || !ModuleLogger.IsErrorEnabled)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// The fallback passes the exception itself to Logger.LogError, unlike the string
        /// overloads.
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
        /// A null format counts as empty; a format that does not fit args is printed to the console
        /// and the line is logged with empty parentheses, e.g. Help.Show(). Errors raised by the
        /// logger itself are swallowed.
        /// </summary>
        internal static void LogEnter(string ClassName, string functionName, string argumentFormat, params object[] args)
        {
            if (ModuleLogger != null && ModuleLogger.IsDebugEnabled)
            {
                innerLogStartupInfo();
                string debugInfo = "";
                try
                {
                    debugInfo = string.Format(argumentFormat == null ? "" : argumentFormat, args);
                }
                catch (Exception e)
                {
                    Console.WriteLine(e.ToString());
                }
                try
                {
                    ModuleLogger.Debug(ClassName + "." + functionName + "(" + debugInfo + ")");
                }
                catch
                {
                    // Do nothing
                }
            }
        }

        // Can not be used if overloading LogEnter in same class
        internal static void LogEnterC(string loggedParameterInfo = "", string ClassName = "", [CallerMemberName] string functionName = "")
        {
            // loggedParameterInfo is inserted verbatim without formatting; with the default empty
            // ClassName, a call from Load logs ".Load()".
            if (ModuleLogger != null && ModuleLogger.IsDebugEnabled)
            {
                innerLogStartupInfo();
                try
                {

                    ModuleLogger.Debug(ClassName + "." + functionName + "(" + loggedParameterInfo + ")");
                }
                catch
                {
                    // Do nothing
                }
            }
        }

        /// <summary>Logs the entry; disposing the result logs the return (<c>using (Trace.LogEnter()) { ... }</c>).</summary>
        internal static IDisposable LogEnter([CallerMemberName] string functionName = "")
        {
            // A ReturnLogger is returned even when debug is off, and its Dispose checks the level
            // again. LogEnter("x") with one string binds here as a function name, and
            // LogEnter("A", "B") binds to the ClassName overload, because C# prefers normal forms
            // over expanded params forms.
            if (ModuleLogger != null && ModuleLogger.IsDebugEnabled)
            {
                innerLogStartupInfo();
                ModuleLogger.Debug(functionName + "()");
            }
            return new ReturnLogger(functionName);
        }

        /// <summary>Logs the entry of the calling method with its formatted arguments; disposing the result logs the return.</summary>
        internal static IDisposable LogEnter(string argumentFormat, params object[] args)
        {
            // StackFrame(1) is the method that called this overload, so its name is logged without
            // CallerMemberName; string.Format here is not guarded, so a format that does not fit
            // args throws to the caller.
            string functionName = new System.Diagnostics.StackFrame(1).GetMethod().Name;
            if (ModuleLogger != null && ModuleLogger.IsDebugEnabled)
            {
                innerLogStartupInfo();
                ModuleLogger.Debug(functionName + "(" + string.Format(argumentFormat, args) + ")");
            }
            return new ReturnLogger(functionName);
        }

        /// <summary>
        /// Holds only the function name; Dispose writes "Name() returns" at debug level without
        /// emitting the startup banner.
        /// </summary>
        private sealed class ReturnLogger : IDisposable
        {
            private readonly string m_functionName;

            internal ReturnLogger(string functionName)
            {
                m_functionName = functionName;
            }

            public void Dispose()
            {
                if (ModuleLogger != null && ModuleLogger.IsDebugEnabled)
                    ModuleLogger.Debug(m_functionName + "() returns");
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
        /// Writes the same Class.Function(args) shape as LogEnter, with no return marker, and
        /// swallows any error from formatting or from the logger.
        /// </summary>
        internal static void LogReturn(string ClassName, string functionName, string argumentFormat = null, params object[] args)
        {
            if (ModuleLogger != null && ModuleLogger.IsDebugEnabled)
            {
                innerLogStartupInfo();
                try
                {
                    string debugInfo = "";
                    try
                    {
                        debugInfo = string.Format(argumentFormat == null ? "" : argumentFormat, args);
                    }
                    catch (Exception e)
                    {
                        Console.WriteLine(e.ToString());
                    }
                    ModuleLogger.Debug(ClassName + "." + functionName + "(" + debugInfo + ")");
                }
                catch
                {
                    // Do nothing
                }
            }
        }

        /// <summary>
        /// With no args the text is written verbatim, so braces in it cannot break formatting; with
        /// args it goes through string.Format.
        /// </summary>
        internal static void LogDebug(string format, params object[] args)
        {
            if (ModuleLogger != null && ModuleLogger.IsDebugEnabled)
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

        internal static void LogDebug(Exception ex)
        {
            if (ModuleLogger != null && ModuleLogger.IsDebugEnabled)
            {
                innerLogStartupInfo();
                ModuleLogger.Debug(ExceptionManager.ExceptionString(ex));
            }
        }

        /// <summary>
        /// Goes straight to ExceptionManager.Publish, independent of ModuleLogger and of any level
        /// setting.
        /// </summary>
        internal static void PublishException(Exception exception)
        {
            ExceptionManager.Publish(exception);
        }
        #endregion // Public Function
    }
}
