/*
 * Static logging facade over an ILog obtained from Logger. Every method first checks that the
 * logger exists and that the relevant level is enabled. Before writing its first entry in the
 * process, it writes a one-time startup banner built in the static constructor. The banner's
 * "already logged" flag lives in SELogging.StartupTimeLogFlag, so it is shared with other users of
 * that flag rather than kept per logger. Error methods fall back to the static Logger.LogError
 * when no module logger exists. Entry and return tracing is written at debug level, and formatting
 * failures there are swallowed so that logging never throws into the caller.
 */
using System;
using System.Reflection;

using Zentevik.GALNENIA.SpeechExec.Internal;
using Zentevik.GALNENIA.SpeechExec.Internal.ExceptionManagement;
using Zentevik.GALNENIA.SpeechExec.Internal.Logging;

using System.Diagnostics.CodeAnalysis;

namespace Zentevik.GALNENIA.SpeechExec
{
    [ExcludeFromCodeCoverage]
    class Trace
    {

        /// <summary>
        /// Null means logging is unavailable. Every method tests for that before use.
        /// </summary>
        private static ILog ModuleLogger = null;
        /// <summary>
        /// The startup banner text. It stays at its initial value if the entry assembly is missing
        /// or building the banner fails.
        /// </summary>
        private static string m_sStartupInfo = "";

        /// <summary>
        /// Runs once before first use. It creates the logger, switches log files to time-stamped
        /// names, and then builds the banner.
        /// </summary>
        static Trace()
        {
            Assembly assembly = typeof(Trace).Assembly;
            AssemblyName assemblyName = assembly.GetName();

            // create a logger based on the namespace of this class
            ModuleLogger = Logger.GetLogger(assemblyName.Name);

            // make sure log files have a time stamp of at least one file per day
            Logger.AddTimeStampToLogFileName();

            //store the assembly info for log files later
            try
            {
                // GetEntryAssembly can return null, for example when the process was not started
                // from a managed executable; in that case no banner is built.
                Assembly entryAssembly = Assembly.GetEntryAssembly();
                if (entryAssembly != null)
                {
                    AssemblyName entryAssemblyName = entryAssembly.GetName();

                    // retrieve some version informations of current process
                    m_sStartupInfo = Environment.NewLine +
                                     "*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-" + Environment.NewLine +
                                     "Entry assembly: " + entryAssemblyName.Name + Environment.NewLine +
                                     "File version  : " + entryAssemblyName.Version.ToString() +
                                     string.Format("{0}OS            : {1}, {2}", Environment.NewLine, Environment.OSVersion.ToString(), OSFriendlyNameHelper.FriendlyName) + GetSensitiveInformation() +
                                     string.Format("{0}DPI scaling   : {1}%", Environment.NewLine, (int)(DpiHelper.GetScaleFactor(false) * 100)) +
                                     Environment.NewLine + "*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-" + "\n"; //Create a line gap after this log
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
        /// Writes at info level. The startup banner goes out first if it has not been written yet.
        /// </summary>
        internal static void Log(string message)
        {
            if (ModuleLogger != null)
            {
                /* log the assembly info on first logging call for this process */
                if (ModuleLogger.IsInfoEnabled)
                {
                    innerLogStartupInfo();
                    innerLogInfo(message);
                }
            }
        }

        /// <summary>
        /// Log a message prepending the function name.
        /// </summary>
        /// <param name="message"></param>
        /// <param name="functionName"></param>
        internal static void LogC(string message, [System.Runtime.CompilerServices.CallerMemberName] string functionName = "")
        {
            // functionName is filled in by the compiler with the caller's name. For example, a
            // call from Connect with "ok" logs "Connect - ok".
            if (ModuleLogger != null)
            {
                /* log the assembly info on first logging call for this process */
                if (ModuleLogger.IsInfoEnabled)
                {
                    innerLogStartupInfo();
                    innerLogInfo(functionName + " - " + message);
                }
            }
        }

        /// <summary>
        /// Log a message prepending a return value prefix with the function name.
        ///
        /// E.g. DemoFunction return value: Hello World
        ///
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="message"></param>
        /// <param name="functionName"></param>
        internal static void LogCWithReturnValuePrefix<T>(T message, [System.Runtime.CompilerServices.CallerMemberName] string functionName = "")
        {
            // The value is formatted with string.Format. For example, a call from GetCount with 5
            // logs "GetCount return value: 5".
            if (ModuleLogger != null)
            {
                /* log the assembly info on first logging call for this process */
                if (ModuleLogger.IsInfoEnabled)
                {
                    innerLogStartupInfo();
                    innerLogInfo(string.Format("{0} return value: {1}", functionName, message));
                }
            }
        }

        /// <summary>
        /// Log a message prepending a return value prefix with the function name.
        ///
        /// E.g. DemoFunction return value: Foo
        ///
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="message"></param>
        /// <param name="functionName"></param>
        internal static void LogDebugCWithReturnValuePrefix<T>(T message, [System.Runtime.CompilerServices.CallerMemberName] string functionName = "")
        {
            // The same as LogCWithReturnValuePrefix, but gated on and written at debug level.
            if (ModuleLogger != null)
            {
                /* log the assembly info on first logging call for this process */
                if (ModuleLogger.IsDebugEnabled)
                {
                    innerLogStartupInfo();
                    innerLogDebug(string.Format("{0} return value: {1}", functionName, message));
                }
            }
        }

        /// <summary>
        /// Writes the banner at most once per process. Every log method calls this before writing
        /// its own entry.
        /// </summary>
        private static void innerLogStartupInfo()
        {
            if (Internal.SELogging.StartupTimeLogFlag.AssemblyInfoHasBeenLogged)
                return;
            // The flag is set before the null check, so if the logger is missing the banner is
            // skipped for good.
            Internal.SELogging.StartupTimeLogFlag.AssemblyInfoHasBeenLogged = true;
            if (ModuleLogger != null)
            {
                // The banner goes through the Fatal channel rather than the level of the
                // triggering message.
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
        /// Gated only on IsUsageLogEnabled, so usage entries do not depend on the info level.
        /// </summary>
        internal static void LogUsage(string message)
        {
            if ((ModuleLogger != null) && (ModuleLogger.IsUsageLogEnabled))
            {
                innerLogStartupInfo();
                ModuleLogger.UsageLog(message);
            }
        }

        internal static bool IsLogEnabled()
        {
            return (ModuleLogger != null && ModuleLogger.IsInfoEnabled);
        }

        /// <summary>
        /// Warnings are written without the startup banner and have no fallback when the logger is
        /// missing.
        /// </summary>
        internal static void LogWarning(string message)
        {
            if (ModuleLogger != null)
            {
                if (ModuleLogger.IsWarnEnabled)
                {
                    ModuleLogger.Warn(message);
                }
            }
        }

        /// <summary>
        /// Identical to Trace<typeparamref name="LogErrorC"/>(string message, Exception exception, string functionName)
        /// except that the exception message is used if no message is provided.
        /// </summary>
        internal static void LogErrorC(Exception exception, [System.Runtime.CompilerServices.CallerMemberName] string functionName = "")
        {
            // Uses the exception's message, or a placeholder text when the exception is null.
            string message = (exception?.Message) ?? "<no error message provided>";
            LogErrorC(message, exception, functionName);
        }

        /// <summary>
        /// Writes out a message and (optionally) an exception to the log.
        ///
        /// You can omit the functionName when calling this function - the compiler will automatically fill
        /// in the calling function's name for you.
        ///
        /// </summary>
        internal static void LogErrorC(string message, Exception exception = null,
            [System.Runtime.CompilerServices.CallerMemberName] string functionName = "")
        {
            // When error level is enabled, the entry is "functionName - message", followed by the
            // exception's full text on a second entry when an exception is given.
            if (ModuleLogger != null)
            {
                /* log the assembly info on first logging call for this process */
                if (ModuleLogger.IsErrorEnabled)
                {
                    innerLogStartupInfo();
                    ModuleLogger.Error(functionName + " - " + message);
                    if (exception != null)
                    {
                        ModuleLogger.Error(ExceptionManager.ExceptionString(exception));
                    }
                }
            }
            else
            {
                // The fallback path logs only the message. The function name and the exception are
                // dropped.
                Logger.LogError(message);
            }
        }
        
        /// <summary>
        /// The same as LogErrorC but without a function-name prefix. Redemption64Factory uses it to
        /// record profile enumeration failures.
        /// </summary>
        internal static void LogError(string message, Exception exception = null)
        {
            if (ModuleLogger != null)
            {
                /* log the assembly info on first logging call for this process */
                if (ModuleLogger.IsErrorEnabled)
                {
                    innerLogStartupInfo();
                    ModuleLogger.Error(message);
                    if (exception != null)
                    {
                        ModuleLogger.Error(ExceptionManager.ExceptionString(exception));
                    }
                }
            }
            else
            {
                Logger.LogError(message);
            }
        }

        internal static void LogError(string message)
        {
            // Unlike the overload above, this one also falls back to Logger.LogError when the
            // logger exists but error level is off.
            if (ModuleLogger != null && ModuleLogger.IsErrorEnabled)
            {
                /* log the assembly info on first logging call for this process */
                {
                    innerLogStartupInfo();
                    ModuleLogger.Error(message);
                }
            }
            else
            {
                Logger.LogError(message);
            }
        }

        internal static bool IsLogErrorEnabled()
        {
            return (ModuleLogger != null && ModuleLogger.IsErrorEnabled);
        }

        /// <summary>
        /// Logs only the exception's formatted text. Without a logger, the exception is handed to
        /// Logger.LogError instead.
        /// </summary>
        internal static void LogError(Exception ex)
        {
            if (ModuleLogger != null)
            {
                /* log the assembly info on first logging call for this process */
                if (ModuleLogger.IsErrorEnabled)
                {
                    innerLogStartupInfo();
                    ModuleLogger.Error(ExceptionManager.ExceptionString(ex));
                }
            }
            else
            {
                Logger.LogError(ex);
            }
        }

        /// <summary>
        /// Log a debug message, including the argument(s).
        ///
        /// Provide the argument formatting as a format string in the argumentFormat field.
        ///
        /// e.g. "Loading Dict{0} Force={1} ChildLoadOnly={2}", dictionaryOID, forceLoad, childLoadOnly
        ///
        /// </summary>
        /// <param name="ClassName"></param>
        /// <param name="functionName"></param>
        /// <param name="argumentFormat"></param>
        /// <param name="args"></param>
        internal static void LogEnter(string ClassName, string functionName, string argumentFormat, params object[] args)
        {
            // Produces "ClassName.functionName(args)". For example, ("SEProcessChecker",
            // "SEProcessChecker", "processId = {0}, processName = {1}", 42, "app") logs
            // "SEProcessChecker.SEProcessChecker(processId = 42, processName = app)".
            if (ModuleLogger != null)
            {
                /* log the assembly info on first logging call for this process */
                if (ModuleLogger.IsDebugEnabled)
                {
                    innerLogStartupInfo();
                    string strArgs = "";
                    try
                    {
                        // A null format is treated as empty. If the format refers to more
                        // arguments than were passed, string.Format throws; the error is printed
                        // to the console, and the entry is logged with empty parentheses.
                        strArgs = string.Format(argumentFormat??"", args);
                    }
                    catch (Exception exception)
                    {
                        Console.WriteLine(exception.ToString());
                    }
                    try
                    {
                        // Any failure while writing is swallowed, so tracing cannot break the
                        // traced method.
                        ModuleLogger.Debug(ClassName + "." + functionName + "(" + strArgs + ")");
                    }
                    catch { }
                }
            }
        }

        /// <summary>
        /// Identical to TraceX.LogEnter with the exception that the ClassName parameter is optional due to the
        /// lack of __CLASS__ identifier in .NET Core.
        /// </summary>
        /// <param name="loggedParameterInfo">Parameter info to append after function name</param>
        /// <param name="ClassName">The name of the class - optional because .NET Core can't figure this out automatically</param>
        /// <param name="functionName">Function name - should be ommitted to ensure the compiler automatically fills in the caller's method name</param>
        internal static void LogEnterC(string loggedParameterInfo = "", string ClassName = "",
            [System.Runtime.CompilerServices.CallerMemberName] string functionName = "")
        {
            // Both ClassName and the parameter text default to empty. For example, a call from
            // Open with no arguments logs ".Open()".
            if (ModuleLogger != null)
            {
                /* log the assembly info on first logging call for this process */
                if (ModuleLogger.IsDebugEnabled)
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
        }

        /// <summary>
        /// Log a debug message on entering a function.
        /// </summary>
        /// <param name="ClassName"></param>
        /// <param name="functionName"></param>
        internal static void LogEnter(string ClassName, string functionName)
        {
            // The cheapest entry trace: no formatting step and no exception guard around the
            // write.
            if (ModuleLogger != null)
            {
                /* log the assembly info on first logging call for this process */
                if (ModuleLogger.IsDebugEnabled)
                {
                    innerLogStartupInfo();
                    ModuleLogger.Debug(ClassName + "." + functionName + "()");
                }
            }
        }

        /// <summary>
        /// Log a function return in debug level, including the argument(s)
        /// </summary>
        /// <param name="ClassName">name of the class/module</param>
        /// <param name="functionName">name of the function</param>
        /// <param name="argumentFormat">format string for the arguments</param>
        /// <param name="args">the arguments to format</param>
        internal static void LogReturn(string ClassName, string functionName, string argumentFormat = null, params object[] args)
        {
            // Formats the same way as the LogEnter overload above. Callers can also put the whole
            // text in functionName, as GetProfileNames does with "... finished".
            if (ModuleLogger != null)
            {
                /* log the assembly info on first logging call for this process */
                if (ModuleLogger.IsDebugEnabled)
                {
                    innerLogStartupInfo();
                    try
                    {
                        string strArgs = "";
                        try
                        {
                            // A null format is replaced by an empty one, so a call without
                            // arguments logs "ClassName.functionName()".
                            strArgs = string.Format(argumentFormat??"", args);
                        }
                        catch (Exception exception)
                        {
                            Console.WriteLine(exception.ToString());
                        }
                        ModuleLogger.Debug(ClassName + "." + functionName + "(" + strArgs + ")");
                    }
                    catch { }
                }
            }
        }

        internal static void LogDebug(string format, params object[] args)
        {
            if (ModuleLogger != null)
            {
                /* log the assembly info on first logging call for this process */
                if (ModuleLogger.IsDebugEnabled)
                {
                    innerLogStartupInfo();
                    // Without arguments the text is logged as is, so braces in a plain message do
                    // not make string.Format throw.
                    if (args.Length > 0)
                    {
                        ModuleLogger.Debug(String.Format(format, args));
                    }
                    else
                    {
                        ModuleLogger.Debug(format);
                    }
                }
            }
        }

        /// <summary>
        /// Writes the exception's full text at debug level, with no fallback when the logger is
        /// missing.
        /// </summary>
        internal static void LogDebug(Exception ex)
        {
            if (ModuleLogger != null)
            {
                /* log the assembly info on first logging call for this process */
                if (ModuleLogger.IsDebugEnabled)
                {
                    innerLogStartupInfo();
                    ModuleLogger.Debug(ExceptionManager.ExceptionString(ex));
                }
            }
        }

        /// <summary>
        /// Bypasses the logger and its level checks, handing the exception straight to
        /// ExceptionManager.Publish.
        /// </summary>
        internal static void PublishException(Exception exception)
        {
            ExceptionManager.Publish(exception);
        }
    }
}
