/*
 * Sends all logging from this assembly to one ILog that the static constructor names after the
 * assembly. Each public method checks that logger's level flag before writing anything. The first
 * entry that gets written is preceded by a startup banner built once from the entry assembly, the
 * OS and the DPI scale. Error methods switch to Logger.LogError when the module logger is null or
 * error level is off. Entry and return tracing build their argument text with string.Format and
 * catch formatting failures, so a trace call never throws out of them.
 */
using System;
using System.Diagnostics;
using System.Reflection;
using System.IO;
using Zentevik.GALNENIA.SpeechExec.Internal;
using Zentevik.GALNENIA.SpeechExec.Internal.Logging;
using Zentevik.GALNENIA.SpeechExec.Internal.SELogging;
using System.Runtime.CompilerServices;
using System.Diagnostics.CodeAnalysis;
using Zentevik.GALNENIA.SpeechExec.Internal.ExceptionManagement;

namespace Zentevik.GALNENIA.SpeechExec
{
    /// <summary>
    /// Central, consistent Trace API.  All logging should be done through this class.
    /// </summary>
	[ExcludeFromCodeCoverage]
    internal class Trace
    {
        private static ILog ModuleLogger = null;
        private static string m_sStartupInfo = "";

        static Trace()
        {
            // This call sits outside the try, so only the banner building below is guarded; an
            // exception here would fail the static constructor and make every later use of Trace
            // throw TypeInitializationException.
            ModuleLogger = Zentevik.GALNENIA.SpeechExec.Internal.Logging.Logger.GetLogger(typeof(Trace).Assembly.GetName().Name);
            try
            {
                // GetEntryAssembly can return null, for example when the process was not started
                // from a managed executable; then no banner text is built and m_sStartupInfo keeps
                // its initial value.
                Assembly assembly = Assembly.GetEntryAssembly();
                if (assembly != null)
                {
                    // The banner holds the entry assembly's name and version, the OS version with
                    // its friendly name, and the DPI scale as a whole percent; a scale factor of
                    // 1.25 is written as 125%, and the int cast truncates any fraction.
                    AssemblyName name = assembly.GetName();

                    // make sure that startup information is logged only once
                    m_sStartupInfo = Environment.NewLine +
                                     "*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-" + Environment.NewLine +
                                     "Entry assembly: " + name.Name + Environment.NewLine +
                                     "File version  : " + name.Version + String.Format("{0}OS            : {1}, {2}", Environment.NewLine, Environment.OSVersion, OSFriendlyNameHelper.FriendlyName) +
                                     GetSensitiveInformation() +
                                     String.Format("{0}DPI scaling   : {1}%", Environment.NewLine, (int)(DpiHelper.GetScaleFactor(false)*100)) +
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
            return "";
        }

        /// <summary>
        /// Log Message - used for general info logging.
        /// </summary>
        /// <param name="message">Message to log.</param> 
        internal static void Log(string message)
        {
            // The level check comes before innerLogStartupInfo, so the banner is not spent on a
            // message that would be dropped.
            if (ModuleLogger != null && ModuleLogger.IsInfoEnabled)
            {
                innerLogStartupInfo();
                innerLogInfo(message);
            }
        }

        /// <summary>
        /// CallerMemberName fills in the calling member's name at compile time; a call from Start
        /// with "ready" logs "Start - ready".
        /// </summary>
        internal static void LogC(string message, [CallerMemberName] string functionName = "")
        {
            if (ModuleLogger != null && ModuleLogger.IsInfoEnabled)
            {
                innerLogStartupInfo();
                innerLogInfo($"{functionName} - {message}");
            }
        }

        /// <summary>
        /// The value is interpolated through its ToString, so a null value leaves an empty text
        /// after the prefix; a call from Foo with 42 logs "Foo return value: 42".
        /// </summary>
        internal static void LogCWithReturnValuePrefix<T>(T message, [CallerMemberName] string functionName = "")
        {
            if (ModuleLogger != null && ModuleLogger.IsInfoEnabled)
            {
                innerLogStartupInfo();
                innerLogInfo($"{functionName} return value: {message}");
            }
        }

        /// <summary>
        /// Same output as LogCWithReturnValuePrefix, but gated on and written at debug level.
        /// </summary>
        internal static void LogDebugCWithReturnValuePrefix<T>(T message, [CallerMemberName] string functionName = "")
        {
            if (ModuleLogger != null && ModuleLogger.IsDebugEnabled)
            {
                innerLogStartupInfo();
                innerLogDebug($"{functionName} return value: {message}");
            }
        }

        /// <summary>
        /// The flag lives outside this class and is set before the banner is written, so a failing
        /// write is never retried and the banner appears at most once while the flag stays true.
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
                // The banner is written at Fatal level, not at the level of the message that
                // triggered it.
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
        /// Log Message - used for usage logging.
        /// </summary>
        /// <param name="message">Message to log.</param> 
        internal static void LogUsage(string message)
        {
            // Usage logging has its own enable flag and, unlike the error methods, has no fallback
            // when it is off.
            if (ModuleLogger != null && ModuleLogger.IsUsageLogEnabled)
            {
                innerLogStartupInfo();
                ModuleLogger.UsageLog(message);
            }
        }

        /// <summary>
        /// check if Logging enabled
        /// </summary>
        /// <returns>True if info logging is enabled.</returns>
        internal static bool IsLogEnabled()
        {
            if (ModuleLogger != null && ModuleLogger.IsInfoEnabled)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Log warning 
        /// </summary>
        /// <param name="message">Message to log.</param> 
        internal static void LogWarning(string message)
        {
            // Warnings neither trigger the startup banner nor fall back to Logger.LogError.
            if (ModuleLogger != null && ModuleLogger.IsWarnEnabled)
            {
                ModuleLogger.Warn(message);
            }
        }
        
        /// <summary>
        /// Logs an error with the name of the calling function.
        /// </summary>
        /// <param name="exception">Exception to log.</param>
        /// <param name="functionName">Function name.</param> 
        internal static void LogErrorC(Exception exception, [CallerMemberName] string functionName = "")
        {
            // A null exception gets a placeholder text and is passed on as null, so the overload
            // below writes only the "function - message" line.
            var error = exception?.Message;
            if (error == null)
            {
                error = "<no error message provided>";
            }

            LogErrorC(error, exception, functionName);
        }

        /// <summary>
        /// When the module logger cannot take errors, only the bare message reaches
        /// Logger.LogError; the function name and the exception details are not passed.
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
        /// Logs an error message and an optional exception.
        /// </summary>
        /// <param name="message">Message to log.</param>
        /// <param name="exception">Exception to log.</param>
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
        /// A call with just a string binds to this overload rather than the one with an optional
        /// exception, because C# prefers the candidate that needs no omitted optional arguments.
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
        /// Check if error Logging enabled
        /// </summary>
        /// <returns>True if error logging is enabled.</returns>
        internal static bool IsLogErrorEnabled()
        {
            if (ModuleLogger != null && ModuleLogger.IsErrorEnabled)
            {
                return true;
            }
            return false;
        }


        /// <summary>
        /// Logs an exception.
        /// </summary>
        /// <param name="ex">Exception to log.</param>
        internal static void LogError(Exception ex)
        {
            // The fallback passes the exception object itself, not a formatted string, to
            // Logger.LogError.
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
        /// Logs (optionally) the method start with given arguments. String.Format is used to generate the 'arguments' string from the 'argumentFormat' and 'args' parameters.
        /// </summary>
        /// <param name="ClassName">Class name.</param>
        /// <param name="functionName">Function name.</param>
        /// <param name="argumentFormat">Format of the arguments.</param>
        /// <param name="args">Arguments.</param>
        internal static void LogEnter(string ClassName, string functionName, string argumentFormat, params object[] args)
        {
            // A null format is treated as empty. A format that does not fit its arguments, such as
            // "{1}" with one argument, throws FormatException; that is written to the console and
            // the line is logged with an empty argument list, e.g. "DPMPathWatcher.Initialize()".
            if (ModuleLogger != null && ModuleLogger.IsDebugEnabled)
            {
                innerLogStartupInfo();
                string args_buff = "";
                try
                {
                    args_buff = string.Format(argumentFormat ?? "", args);
                }
                catch (Exception ex1)
                {
                    Console.WriteLine(ex1.ToString());
                }
                try
                {
                    ModuleLogger.Debug(ClassName + "." + functionName + "(" + args_buff + ")");
                }
                catch
                {
                }
            }
        }


        /// <summary>
        /// The caller passes the parameter text already formatted; with ClassName left at its
        /// default the line reads ".Method(text)".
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
        /// Logs (optionally) the method start without any arguments.
        /// </summary>
        internal static void LogEnter(string ClassName, string functionName)
        {
            // A call with "DPMPathWatcher" and "Start" logs "DPMPathWatcher.Start()" at debug
            // level.
            if (ModuleLogger != null && ModuleLogger.IsDebugEnabled)
            {
                innerLogStartupInfo();
                ModuleLogger.Debug(ClassName + "." + functionName + "()");
            }
        }


        /// <summary>
        /// Logs (optionally) the method return with given arguments. String.Format is used to generate the 'arguments' string from the 'argumentFormat' and 'args' parameters.
        /// </summary>
        /// <param name="ClassName">Class name.</param>
        /// <param name="functionName">Function name.</param>
        /// <param name="argumentFormat">Format of the arguments.</param>
        /// <param name="args">Arguments.</param>
        internal static void LogReturn(string ClassName, string functionName, string argumentFormat = null, params object[] args)
        {
            // Return lines use the same "Class.Method(args)" shape as LogEnter, so entry and
            // return can only be told apart by their order in the log.
            if (ModuleLogger != null && ModuleLogger.IsDebugEnabled)
            {
                innerLogStartupInfo();
                try
                {
                    string args_buff = "";
                    try
                    {
                        args_buff = string.Format(argumentFormat ?? "", args);
                    }
                    catch (Exception ex1)
                    {
                        Console.WriteLine(ex1.ToString());
                    }
                    ModuleLogger.Debug(ClassName + "." + functionName + "(" + args_buff + ")");
                }
                catch { } // do nothing
            }
        }

        /// <summary>
        /// Log Message - used for debugging purposes.
        /// </summary>
        /// <param name="format">formatted message to log.</param>
        /// <param name="args">arguments of the formatted message.</param>
        internal static void LogDebug(string format, params object[] args)
        {
            if (ModuleLogger != null && ModuleLogger.IsDebugEnabled)
            {
                innerLogStartupInfo();
                // With no arguments the text is logged as it is, so braces in a plain message are
                // not parsed; with arguments, a mismatched format throws out of this method.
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
        /// Debug Exception
        /// </summary>
        /// <param name="ex">Exception to log.</param> 
        internal static void LogDebug(Exception ex)
        {
            // The exception is rendered by ExceptionManager.ExceptionString and written only when
            // debug level is on, with no fallback.
            if (ModuleLogger != null && ModuleLogger.IsDebugEnabled)
            {
                innerLogStartupInfo();
                ModuleLogger.Debug(ExceptionManager.ExceptionString(ex));
            }
        }

        internal static void PublishException(Exception exception)
        {
            // Publishing goes straight to ExceptionManager and does not depend on any log level.
            ExceptionManager.Publish(exception);
        }
    }
}
