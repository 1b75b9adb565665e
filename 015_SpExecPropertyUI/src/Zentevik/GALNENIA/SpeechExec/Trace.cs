/*
 * Static logging facade for this assembly. A logger named after the assembly is obtained once in
 * the static constructor, and each method checks that logger and the relevant level flag before
 * writing anything. The first entry written through any method except LogWarning is preceded by a
 * startup banner, guarded by the StartupTimeLogFlag that is read and set here. Error methods fall
 * back to the static Logger.LogError when the module logger is missing or error level is off,
 * while info and debug calls then write nothing.
 */
using System;
using Zentevik.GALNENIA.SpeechExec.Internal.ExceptionManagement;

namespace Zentevik.GALNENIA.SpeechExec
{
    using System.Diagnostics.CodeAnalysis;
    using Zentevik.GALNENIA.SpeechExec.Internal;
    using System.Diagnostics;
    using System.Runtime.CompilerServices;
    using System.Reflection;

    using Internal.Logging;
    using Internal.SELogging;
    [ExcludeFromCodeCoverage]
    // Trace class Manages Logging across Associated Modules.
    internal class Trace
    {
        // Singleton Modular Logger.
        private static ILog ModuleLogger = null;

        #region AssemblyInfoHasBeenLogged Flag Code Chunk

        /// <summary>
        /// Holds the startup banner text. It keeps its initial value if there is no entry assembly
        /// or if building the banner throws, and innerLogStartupInfo writes it at most once.
        /// </summary>
        static string m_sStartupInfo = "";

        /// <summary>
        /// Intialiaze the Module Logger.
        /// </summary>
		static Trace()
		{
			// This call is outside the try, so an exception here escapes the static constructor.
			// Every later use of Trace would then throw TypeInitializationException.
			ModuleLogger = Logger.GetLogger(typeof(Trace).Assembly.GetName().Name);
			try
			{
                // GetEntryAssembly returns null when the process was started from unmanaged code,
                // and in that case no banner text is built.
                Assembly entryAssembly = Assembly.GetEntryAssembly();
                if (entryAssembly != null)
                {
                    AssemblyName assemblyName = entryAssembly.GetName();
                    // Any exception while gathering the version, OS name or DPI scale is swallowed
                    // by the empty catch below, so logging still works without a banner. The scale
                    // is shown as a whole percentage; for example, a factor of 1.25 becomes 125%.
                    m_sStartupInfo = Environment.NewLine +
                        "*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-" + Environment.NewLine +
                        "Entry assembly: " + assemblyName.Name + Environment.NewLine +
                        "File version  : " + assemblyName.Version.ToString() +
                        String.Format("{0}OS            : {1}, {2}", Environment.NewLine, Environment.OSVersion, OSFriendlyNameHelper.FriendlyName) +
                        GetSensitiveInformation() +
                        String.Format("{0}DPI scaling   : {1}%", Environment.NewLine, (int)(DpiHelper.GetScaleFactor(false) * 100.0f)) +
                        Environment.NewLine +
                        "*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-\n";
                }
            }
            catch
            {
            }
		}

        private static string GetSensitiveInformation()
        {
            return string.Empty;
        }
        #endregion
        /// <summary>
        /// Logs a string if Logging is enabled for information messages. This is will be logged in addition to the assembly information
        /// </summary>
        /// <param name="message"> message to be logged </param>
        internal static void Log(string message)
        {
            // The level is tested first, so a disabled info level costs only this check and the
            // banner is not triggered.
            if (ModuleLogger != null && ModuleLogger.IsInfoEnabled)
            {
                innerLogStartupInfo();

                innerLogInfo(message);
            }
        }

        /// <summary>
        /// Logs a string if Logging is enabled for information messages. This is will be logged in addition to the assembly information
        /// </summary>
        /// <param name="message"> message to be logged </param>
        internal static void LogC(string message, [CallerMemberName] string functionName = "")
        {
            // CallerMemberName supplies the calling member's name when none is passed. For
            // example, a call from Save logs "Save - message".
            if (ModuleLogger != null && ModuleLogger.IsInfoEnabled)
            {
                innerLogStartupInfo();

                innerLogInfo(functionName + " - " + message);
            }
        }

        /// <summary>
        /// if information logging is enable, logs a string containing the caller's name and the method's return value.
        /// is intended to be used at the end of methods and property getters, to log a returned value after the main
        /// LogEnter() at the start of the method or property getter
        /// </summary>
        internal static void LogCWithReturnValuePrefix<T>(T message, [CallerMemberName] string functionName = "")
        {
            // The message may be of any type because string.Format turns it into text, and a null
            // prints as nothing. A getter named Count returning 5 logs "Count return value: 5".
            if (ModuleLogger != null && ModuleLogger.IsInfoEnabled)
            {
                innerLogStartupInfo();
                innerLogInfo(string.Format("{0} return value: {1}", functionName, message));
            }
        }

        /// <summary>
        /// if debug logging is enabled, logs a string containing the caller's name and the method's return value.
        /// is intended to be used at the end of methods and property getters, to log a returned value after the main
        /// LogEnter() at the start of the method or property getter
        /// </summary>
        internal static void LogDebugCWithReturnValuePrefix<T>(T message, [CallerMemberName] string functionName = "")
        {
            // Same text as LogCWithReturnValuePrefix, but gated on and written at debug level.
            if (ModuleLogger != null && ModuleLogger.IsDebugEnabled)
            {
                innerLogStartupInfo();
                innerLogDebug(string.Format("{0} return value: {1}", functionName, message));
            }
        }

        private static void innerLogStartupInfo()
        {
            // The flag is set before the banner is written, so the banner is attempted only once
            // even if the write itself throws.
            if (StartupTimeLogFlag.AssemblyInfoHasBeenLogged)
                return;

            StartupTimeLogFlag.AssemblyInfoHasBeenLogged = true;
            if (ModuleLogger != null)
            {
                // The banner is written at Fatal level rather than at the level of the message
                // that triggered it.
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
        /// Logs a usage string if Logging is enabled for usage messages. This is will be logged in addition to the assembly information
        /// </summary>
        /// <param name="message"> Usage message to be logged </param>
        internal static void LogUsage(string message)
        {
             // Gated by the separate usage-log switch, independent of the info and debug levels.
             if (ModuleLogger != null && ModuleLogger.IsUsageLogEnabled)
             {
                innerLogStartupInfo();

                ModuleLogger.UsageLog(message);
            }
        }

        /// <summary>
        /// Determine Log Status.
        /// </summary>
        /// <returns>true if true else false.</returns>
        internal static bool IsLogEnabled()
        {
            // Lets callers skip building costly info messages when it returns false.
            if (ModuleLogger == null || !ModuleLogger.IsInfoEnabled)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Logs a string if Logging is enabled for warn messages.
        /// </summary>
        /// <param name="message"> Warn message to be logged </param>
        internal static void LogWarning(string message)
        {
            // Warnings are the only entries written without first triggering the startup banner.
            if (ModuleLogger != null && ModuleLogger.IsWarnEnabled)
            {
                ModuleLogger.Warn(message);
            }
        }

        internal static void LogErrorC(Exception exception, [CallerMemberName] string functionName = "")
        {
            // A null exception yields a placeholder message and is passed on as null, so only the
            // one-line entry is written.
            var errorMessage = exception?.Message ?? "<no error message provided>";
            LogErrorC(errorMessage, exception, functionName);
        }

        internal static void LogErrorC(string message, Exception exception = null, [CallerMemberName] string functionName = "")
        {
            // The caller name and message go out as one entry, followed by the exception details
            // as a second entry when an exception is given.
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
                // In the fallback, only the message reaches Logger.LogError; the caller name and
                // the exception are not passed.
                Logger.LogError(message);
            }
        }

        /// <summary>
        /// Logs a Exception if Logging is enabled to give details about the public Exception and the contained inner exceptions recursively.
        /// </summary>
        /// <param name="exception"> Error message to be logged </param>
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
        /// A call with only a message binds to this overload rather than the one with an optional
        /// exception, because C# prefers candidates that need no default arguments.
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
            // The error-level counterpart of IsLogEnabled.
            if (ModuleLogger == null || !ModuleLogger.IsErrorEnabled)
            {
                return false;
            }

            return true;
            
        }
        /// <summary>
        /// Logs a Exception if Logging is enabled to give details about the public Exception and the contained inner exceptions recursively.
        /// </summary>
        /// <param name="ex"> Exception to be logged </param>
        internal static void LogError(Exception ex)
        {
            if (ModuleLogger != null && ModuleLogger.IsErrorEnabled)
            {
                innerLogStartupInfo();

                ModuleLogger.Error(ExceptionManager.ExceptionString(ex));
            }
            else
            {
                // Unlike the message-only fallbacks, this one hands the exception itself to the
                // static logger.
                Logger.LogError(ex);
            }
        }

        /// <summary>
        /// Logs Entry into a function with class name and formatted arguments.
        /// </summary>
        /// <param name="ClassName"> Class Name in which the function is intialized </param>
        /// <param name="functionName"> Function Name </param>
        /// <param name="argumentFormat">A composite format string specifying class operation parameters.</param>
        /// <param name="args">An array of class operation parameters.</param>
        internal static void LogEnter(string ClassName, 
                                      string functionName,
                                      string argumentFormat,
                                      params object[] args)
        {
            if (ModuleLogger != null && ModuleLogger.IsDebugEnabled)
            {
                innerLogStartupInfo();

                string Args = "";
                try
                {
                    // A null format becomes an empty one. If the format does not match the args,
                    // for example "{0} {1}" with one argument, the FormatException is written to
                    // the console and the entry is still logged with empty parentheses.
                    Args = string.Format(argumentFormat ?? "", args);
                }
                catch (Exception exception)
                {
                    Console.WriteLine(exception.ToString());
                }
                // An exception from the logger's own write is swallowed, so it does not reach the
                // caller.
                try
                {
                    ModuleLogger.Debug(ClassName + "." + functionName + "(" + Args + ")");
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// Takes a preformatted parameter string, and the class name defaults to empty. A call from
        /// Load with no arguments therefore logs ".Load()".
        /// </summary>
        internal static void LogEnterC(string loggedParameterInfo = "", 
                                       string ClassName = "",
                                       [CallerMemberName] string functionName = "")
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
        /// Logs Entry into a function with class name.
        /// </summary>
        /// <param name="ClassName"> Class Name in which the function is intialized </param>
        /// <param name="functionName"> Function Name </param>
        internal static void LogEnter(string ClassName, string functionName)
        {
            if (ModuleLogger != null && ModuleLogger.IsDebugEnabled)
            {
                innerLogStartupInfo();

                // Produces the "Class.Method()" entries the controls and converters here write on
                // entry, such as "FloatPropertyControl.OnApplyTemplate()".
                ModuleLogger.Debug(ClassName + "." + functionName + "()");
            }
        }

        /// <summary>
        /// Logs exit from a function with class name and return value
        /// </summary>
        /// <param name="functionName"> Function Name </param>
        internal static void LogReturn(string ClassName, string functionName, 
                                       string argumentFormat = null,
                                       params object[] args)
        {
            if (ModuleLogger != null && ModuleLogger.IsDebugEnabled)
            {
                innerLogStartupInfo();
                {
                    try
                    {
                        string retVal = "";
                        try
                        {
                            // The return text goes in parentheses after the name, in the same
                            // shape as LogEnter. For example, format "{0}" with 42 logs
                            // "Class.Method(42)", and a format error is written to the console
                            // instead.
                            retVal = string.Format(argumentFormat ?? "", args);
                        }
                        catch (Exception exception)
                        {
                            Console.WriteLine(exception.ToString());
                        }
                        ModuleLogger.Debug(ClassName + "." + functionName + "(" + retVal + ")");
                    }
                    catch
                    {
                    }
                }
            }
        }

        /// <summary>
        /// Logs debug messages
        /// </summary>
        /// <param name="message">Debug message that would be logged</param>
        internal static void LogDebug(string format, params object[] args)
        {
            if (ModuleLogger != null && ModuleLogger.IsDebugEnabled)
            {
                innerLogStartupInfo();

                // Without args, the text is written as is, so braces in a plain message are not
                // treated as format items. With args, a format that does not match them throws
                // FormatException to the caller.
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
        /// Logs Exception to Debug Log
        /// </summary>
        /// <param name="ex">Exception object to be logged</param>
        internal static void LogDebug(Exception ex)
        {
            if (ModuleLogger != null && ModuleLogger.IsDebugEnabled)
            {
                innerLogStartupInfo();

                // Uses the same ExceptionManager.ExceptionString text as the error overloads, but
                // at debug level.
                ModuleLogger.Debug(ExceptionManager.ExceptionString(ex));
            }
        }
        
        /// <summary>
        /// Publish specified exception to UI
        /// </summary>
        /// <param name="exception">exception to publish</param>
        internal static void PublishException(Exception exception)
        {
            // Not gated by any log level; the exception goes straight to ExceptionManager.Publish
            // and nothing is written to the log here.
            ExceptionManager.Publish(exception);
        }
    }
}
