/*
 * Routes the program's trace, usage and error messages to one module logger, which is fetched once
 * by the static constructor and named after this assembly. Every method checks that the logger
 * exists and that its level is enabled before building any text, so disabled levels cost only that
 * check. Most writers first call innerLogStartupInfo, which writes the startup banner the first
 * time any of them actually logs. Error writers hand the message to Logger.LogError when the error
 * level is off. The LogEnter overloads all end in the four-argument overload or the two-string
 * one, each writing "Class.Method(arguments)" at debug level.
 */
using Zentevik.GALNENIA.SpeechExec.Internal;
using Zentevik.GALNENIA.SpeechExec.Internal.ExceptionManagement;
using Zentevik.GALNENIA.SpeechExec.Internal.Logging;
using Zentevik.GALNENIA.SpeechExec.Internal.SELogging;
using System;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace Zentevik.GALNENIA.SpeechExec
{
    [ExcludeFromCodeCoverage]
    internal class Trace
    {
        // ModuleLogger is a singleton for this internal class.
        private static ILog ModuleLogger = null;

        //initialized start up info. GetName() might fail in some scenario - you don't care for trace module
        private static string m_sStartupInfo = "";

        static Trace()
        {
            // Runs outside the try, so only the banner-building steps below are covered by the
            // catch.
            ModuleLogger = Logger.GetLogger(typeof(Trace).Assembly.GetName().Name);
            try
            {
                Assembly EntryAssembly = Assembly.GetEntryAssembly();
                if(EntryAssembly != null)
                {
                    AssemblyName entryFileVersion = EntryAssembly.GetName();
                    // The banner joins the entry assembly's name and version, the OS version with
                    // its friendly name, and the DPI scale; for a scale factor of 1.25 the DPI
                    // line reads "125%" after the (int) cast.
                    m_sStartupInfo =
                        Environment.NewLine + "*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-" + Environment.NewLine +
                        "Entry assembly: " + entryFileVersion.Name + Environment.NewLine +
                        "File version  : " + entryFileVersion.Version +
                        string.Format("{0}OS            : {1}, {2}", Environment.NewLine, Environment.OSVersion, OSFriendlyNameHelper.FriendlyName) +
                        GetSensitiveInformation() +
                        string.Format("{0}DPI scaling   : {1}%", Environment.NewLine, (int)(DpiHelper.GetScaleFactor(false) * 100)) +
                        Environment.NewLine + "*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-\n";
                }
            }
            catch
            {
                //proceed without file info.
            }
        }

        private static string GetSensitiveInformation()
        {
            return "";
        }

        /// <summary>
        /// Writes the message at info level, with no caller name added.
        /// </summary>
        internal static void Log(string message)
        {
            if(ModuleLogger != null && ModuleLogger.IsInfoEnabled)
            {
                innerLogStartupInfo();
                innerLogInfo(message);
            }
        }

        /// <summary>
        /// The compiler fills functionName with the caller's member name, so a call from Save gives
        /// "Save - message".
        /// </summary>
        internal static void LogC(string message, [CallerMemberName] string functionName = "")
        {
            if(ModuleLogger != null && ModuleLogger.IsInfoEnabled)
            {
                innerLogStartupInfo();
                innerLogInfo(functionName + " - " + message);
            }
        }

        /// <summary>
        /// message can be any type; interpolation formats it, so a value of 42 returned from Count
        /// logs "Count return value: 42".
        /// </summary>
        internal static void LogCWithReturnValuePrefix<T>(T message, [CallerMemberName] string functionName = "")
        {
            if (ModuleLogger != null && ModuleLogger.IsInfoEnabled)
            {
                innerLogStartupInfo();
                innerLogInfo($"{functionName} return value: {message}");
            }
        }

        internal static void LogDebugCWithReturnValuePrefix<T>(T message, [CallerMemberName] string functionName = "")
        {
            if (ModuleLogger != null && ModuleLogger.IsDebugEnabled)
            {
                innerLogStartupInfo();
                innerLogDebug($"{functionName} return value: {message}");
            }
        }

        /// <summary>
        /// The flag is checked and set before writing, so the banner appears at most once for as
        /// long as the flag stays set, whichever level triggered it.
        /// </summary>
        private static void innerLogStartupInfo()
        {
            if(StartupTimeLogFlag.AssemblyInfoHasBeenLogged)
            {
                return;
            }

            StartupTimeLogFlag.AssemblyInfoHasBeenLogged = true;
            // Written through Fatal, not Info, whatever level the triggering message has.
            ModuleLogger?.Fatal(m_sStartupInfo);
        }

        private static void innerLogInfo(string message)
        {
            ModuleLogger?.Info(message);
        }

        private static void innerLogDebug(string message)
        {
            ModuleLogger?.Debug(message);
        }

        /// <summary>
        /// Usage lines have their own enable flag, separate from the info level.
        /// </summary>
        internal static void LogUsage(string message)
        {
            if(ModuleLogger != null && ModuleLogger.IsUsageLogEnabled)
            {
                innerLogStartupInfo();
                ModuleLogger.UsageLog(message);
            }
        }

        /// <summary>
        /// Reports only whether the info level is on; the error, debug and usage levels are checked
        /// separately.
        /// </summary>
        internal static bool IsLogEnabled()
        {
            return ModuleLogger != null && ModuleLogger.IsInfoEnabled;
        }

        /// <summary>
        /// Unlike the other writers, this one writes no startup banner and has no fallback when
        /// warnings are off.
        /// </summary>
        internal static void LogWarning(string message)
        {
            if(ModuleLogger != null && ModuleLogger.IsWarnEnabled)
            {
                ModuleLogger.Warn(message);
            }
        }

        internal static void LogErrorC(Exception exception, [CallerMemberName] string functionName = "")
        {
            // A null exception still gets a message, and LogErrorC then writes only the "function
            // - message" line.
            LogErrorC(exception?.Message ?? "<no error message provided>", exception, functionName);
        }

        internal static void LogErrorC(string message, Exception exception = null, [CallerMemberName] string functionName = "")
        {
            if(ModuleLogger != null && ModuleLogger.IsErrorEnabled)
            {
                innerLogStartupInfo();
                ModuleLogger.Error(functionName + " - " + message);
                if(exception != null)
                {
                    ModuleLogger.Error(ExceptionManager.ExceptionString(exception));
                }
            }
            else
            {
                // The fallback gets only the message: the function name and the exception text are
                // dropped.
                Logger.LogError(message);
            }
        }

        internal static void LogError(string message, Exception exception = null)
        {
            if(ModuleLogger != null && ModuleLogger.IsErrorEnabled)
            {
                innerLogStartupInfo();
                ModuleLogger.Error(message);
                if(exception != null)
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
            if(ModuleLogger != null && ModuleLogger.IsErrorEnabled)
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
        /// Writes the exception as formatted by ExceptionManager.ExceptionString, with no message
        /// line.
        /// </summary>
        internal static void LogError(Exception ex)
        {
            if(ModuleLogger != null && ModuleLogger.IsErrorEnabled)
            {
                innerLogStartupInfo();
                ModuleLogger.Error(ExceptionManager.ExceptionString(ex));
            }
            else
            {
                Logger.LogError(ex);
            }
        }

        internal static void LogEnter(string ClassName, string functionName, string argumentFormat, params object[] args)
        {
            if(ModuleLogger != null && ModuleLogger.IsDebugEnabled)
            {
                innerLogStartupInfo();
                string s = "";
                try
                {
                    // A format failure is written to the console, and the entry line is still
                    // logged with an empty argument list.
                    s = string.Format(argumentFormat ?? "", args);
                }
                catch(Exception exc)
                {
                    Console.WriteLine(exc.ToString());
                }
                // Exceptions thrown by the logger itself are swallowed, so tracing never breaks
                // the caller.
                try
                {
                    ModuleLogger.Debug(ClassName + "." + functionName + "(" + s + ")");
                }
                catch
                {
                }
            }
        }

        internal static void LogEnter([CallerMemberName] string functionName = "")
        {
            // Two string arguments bind to the two-string overload, which writes
            // "ClassName.functionName()".
            LogEnter("", functionName);
        }

        /// <summary>The calling method with the values of its arguments.</summary>
        internal static void LogEnter(params object[] args)
        {
            if (ModuleLogger != null && ModuleLogger.IsDebugEnabled)
                LogEnter(new System.Diagnostics.StackFrame(1).GetMethod(), args);
        }

        internal static void LogEnter(MethodBase method, params object[] args)
        {
            // The arguments are joined with ", " and passed on as the format text with no format
            // arguments, so {5, "a"} from Worker.Run logs "Worker.Run(5, a)".
            LogEnter(method?.DeclaringType?.Name ?? "", method?.Name ?? "", string.Join(", ", args ?? new object[0]), new object[0]);
        }

        internal static void LogEnter(string ClassName, string functionName, params object[] args)
        {
            LogEnter(ClassName, functionName, string.Join(", ", args ?? new object[0]), new object[0]);
        }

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

        internal static void LogEnter(string ClassName, string functionName)
        {
            if(ModuleLogger != null && ModuleLogger.IsDebugEnabled)
            {
                innerLogStartupInfo();
                ModuleLogger.Debug(ClassName + "." + functionName + "()");
            }
        }

        internal static void LogReturn(string ClassName, string functionName, string argumentFormat = null, params object[] args)
        {
            if(ModuleLogger != null && ModuleLogger.IsDebugEnabled)
            {
                innerLogStartupInfo();
                try
                {
                    string s = "";
                    try
                    {
                        s = string.Format(argumentFormat ?? "", args);
                    }
                    catch(Exception exc)
                    {
                        Console.WriteLine(exc.ToString());
                    }
                    ModuleLogger.Debug(ClassName + "." + functionName + "(" + s + ")");
                }
                catch
                {
                }
            }
        }

        internal static void LogDebug(string format, params object[] args)
        {
            if(ModuleLogger != null && ModuleLogger.IsDebugEnabled)
            {
                innerLogStartupInfo();
                // With no arguments the text is written as it is, so braces in a plain message
                // never reach string.Format.
                if(args.Length > 0)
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
            if(ModuleLogger != null && ModuleLogger.IsDebugEnabled)
            {
                innerLogStartupInfo();
                ModuleLogger.Debug(ExceptionManager.ExceptionString(ex));
            }
        }

        /// <summary>
        /// Hands the exception straight to ExceptionManager.Publish, with no level check and no
        /// banner.
        /// </summary>
        internal static void PublishException(Exception exception)
        {
            ExceptionManager.Publish(exception);
        }
    }
}
